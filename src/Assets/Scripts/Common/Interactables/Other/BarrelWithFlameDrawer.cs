/*
 * Stamps a fire decal onto the sibling `Drawer` every half second for as long as the component is
 * active.
 */
namespace Interactables.Other {
    using UnityEngine;
    
    public class BarrelWithFlameDrawer : MonoBehaviour {
        public BoxCollider BoundFlamable;

        private Drawer DrawerObj;

        private float timer;
        private float period = 0.5f;

        private void Start() {
            DrawerObj = GetComponent<Drawer>();
        }

        private void Update() {
            timer += Time.deltaTime;
            // Resetting to zero drops any overshoot, so the actual interval is slightly over 0.5
            // seconds.
            if (timer > period) {
                timer = 0f;
                AddStamp();
            }
        }

        private void AddStamp() {
            DrawerObj.ChangeByImpact(DecalFXObj.DecalE.Fire, 2);
        }
    }
}

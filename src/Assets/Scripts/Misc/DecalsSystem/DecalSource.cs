using UnityEngine;

public class DecalSource : MonoBehaviour {

    public Drawer drawerSpill;

    public DecalFXObj.DecalE liquidType;

    public ParticleSystem splash;

    public bool spill;

    public bool spilling;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Draws every frame; the trail continues from the last point this drawer recorded.
        drawerSpill.BeginLineDecal(liquidType);
    }
}

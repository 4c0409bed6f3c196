/*
 * Turns the source object so that its local up axis points at the look target, then ends.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("GameObject")]
    [Name("Look At Gameobject")]
    public class LookAtGameObject : ActionTask<Transform>
    {
        [RequiredField]
        public BBParameter<GameObject> source;
        public BBParameter<GameObject> lookTarget;
        public Vector3 upVec;

        protected override string info
        {
            get { return "LookAt " + lookTarget; }
        }

        protected override void OnExecute()
        {
            // DoLook ends the action, so OnUpdate is normally not reached after this call.
            DoLook();
        }

        protected override void OnUpdate()
        {
            DoLook();
        }

        private void DoLook()
        {
            // Setting transform.up aligns the object's Y axis with the direction vector. For
            // example, a source at (0,0,0) and a target at (0,0,5) make up point along +Z.
            source.value.transform.up = lookTarget.value.transform.position - source.value.transform.position;
            EndAction();
        }
    }
}

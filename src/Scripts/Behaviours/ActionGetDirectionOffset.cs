/*
 * Computes a point one scaled unit step from the source transform toward the target transform and
 * writes it to the blackboard result. It can also leave one axis at the source's own value.
 * OnExecute fails at once when either parameter or its transform is missing; otherwise it finishes
 * in the same frame.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;

using EventDispatcher;
using Interactables;
using same;


namespace NodeCanvas.Tasks.Actions
{
    [Name("Get Direction Offset")]
    [Category("PartyHard2")]
    public class GetDirectionOffset : ActionTask
    {
        public BBParameter<Transform> fromTarget;
        public BBParameter<Transform> toTarget;

        public BBParameter<Vector3> result;
        public BBParameter<float> multiplyResult = 1;
        
        public enum GetTypeE
        {
            XY, XZ, ZY, XYZ
        }

        public GetTypeE AxisToWrite = GetTypeE.XYZ;

        protected override void OnExecute()
        {

            if (fromTarget == null || toTarget == null || toTarget.value == null || fromTarget.value == null)
            {
                EndAction(false);
                return;
            }


            Vector3 fromView = fromTarget.value.transform.position;

            // Normalising first makes the step length independent of how far apart the two are.
            // With from at (0,0,0), to at (10,0,0) and multiplyResult 2, offset is (2,0,0). If
            // both are at the same spot, the normalised vector is zero and the result equals the
            // source position.
            Vector3 offset = ((toTarget.value.transform.position - fromView).normalized) * multiplyResult.value;

            // Each mode adds the offset only on its named axes, and the other axis keeps the
            // source's value. For example, XZ drops any vertical offset.
            if (AxisToWrite == GetTypeE.XYZ)
            {
                result.value = new Vector3(fromView.x + offset.x, fromView.y + offset.y, fromView.z + offset.z);
            }
            else if (AxisToWrite == GetTypeE.XY)
            {
                result.value = new Vector3(fromView.x+offset.x, fromView.y+offset.y, fromView.z);
            }
            else if (AxisToWrite == GetTypeE.XZ)
            {
                result.value = new Vector3(fromView.x + offset.x, fromView.y , fromView.z + offset.z);
            }
            else if (AxisToWrite == GetTypeE.ZY)
            {
                result.value = new Vector3(fromView.x, fromView.y + offset.y, fromView.z + offset.z);
            }


            EndAction();
        }

    }


}

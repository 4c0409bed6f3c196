/*
 * Sends one command to a Drawer component: a stamp or puddle decal, a change by impact, starting
 * or stopping a line decal, or switching auto-draw mode on or off. Every command except stopping a
 * line passes the chosen decal type. The action fails only when no Drawer is bound and otherwise
 * succeeds in the same frame. The defaults are a BurningOil stamp.
 */
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Category("PartyHard2/Decals")]
    [Name("Drawer Actions")]
    public class DecalsDrawer : ActionTask
    {
        public BBParameter<Drawer> target;

        /// <summary>
        /// Each value selects exactly one Drawer call in OnExecute.
        /// </summary>
        public enum DrawerActionE
        {
            CreatePuddle,
            StartDrawingLine,
            StopDrawingLine,
            CreateStamp,
            ChangeByImpact,
            EnableAutoDrawMode,
            DisableAutoDrawMode
        }

        public DecalFXObj.DecalE DecalElement = DecalFXObj.DecalE.BurningOil;
        public DrawerActionE DrawerAction = DrawerActionE.CreateStamp;

        protected override void OnExecute()
        {
            if (target.value == null)
            {
                EndAction(false);
                return;
            }

            if (DrawerAction == DrawerActionE.CreateStamp)
            {
                target.value.AddStampDecal(DecalElement);
            }
            else if (DrawerAction == DrawerActionE.CreatePuddle)
            {
                target.value.AddPuddleDecal(DecalElement);
            }
            else if (DrawerAction == DrawerActionE.ChangeByImpact)
            {
                target.value.ChangeByImpact(DecalElement);
            }
            else if (DrawerAction == DrawerActionE.StartDrawingLine)
            {
                target.value.BeginLineDecal(DecalElement);
            }
            else if (DrawerAction == DrawerActionE.StopDrawingLine)
            {
                // StopDrawingLine takes no decal type, so DecalElement is ignored for this
                // command.
                target.value.StopLineDecal();
            }
            else if (DrawerAction == DrawerActionE.EnableAutoDrawMode)
            {
                // Enable and Disable call the same method and differ only in the boolean argument.
                target.value.SetAutoDrawMode(DecalElement, true);
            }
            else if (DrawerAction == DrawerActionE.DisableAutoDrawMode)
            {
                target.value.SetAutoDrawMode(DecalElement, false);
            }

            EndAction(true);
        }
    }
}

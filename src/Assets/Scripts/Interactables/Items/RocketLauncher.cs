/*
 * Holds a trigger component that damages a helicopter on contact and completes the
 * destroy-helicopter objective.
 */
using Assets.Scripts.Controllers.Game;
using Assets.Scripts.Controllers.Game.AchievementController;
using Assets.Scripts.Database.Entities;
using Assets.Scripts.Interactables.Traps;
using Assets.Scripts.Misc;
using Assets.Scripts.Misc.EmmiterPool;
using Interactables;
using Interactables.Base.Interactions;
using Interactables.Items;
using Interactables.Items.Base;
using FastDecals;
using Ui.Localization;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags;
using Interactables.Base;
using Interactables.Base.Misc;

public class RocketTrigger : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        // Expects the entering collider to have a parent transform, and looks for HelicopterAir on
        // that parent rather than on the collider.
        HelicopterAir chopper = other.transform.parent.gameObject.GetComponent<HelicopterAir>();
        if(chopper!=null)
        {
            chopper.ReceiveDamage();
            var go = GameObject.Find("_Objective_DestroyHelicopter");
            // The objective is shown and marked done only when a GameObject with this exact name
            // exists, and only then is the box collider disabled. Without it the collider stays
            // on, and every later entry damages the helicopter again.
            if(go!=null)
            {
                go.GetComponent<ObjectiveBase>().ShowTask();
                go.GetComponent<ObjectiveBase>().SetDone();
                GetComponent<BoxCollider>().enabled = false;
            }
            
        }
    }
}

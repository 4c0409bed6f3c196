/*
 * Turns a thrown knife into a spinning projectile that reacts to what it lands on. `ThrowCallback`
 * sets up the base throw, spins the rigidbody hard around Y and applies the pickable state. When
 * the trajectory ends, `TrajectoryFinish` sorts the collider into one of three cases: something
 * with `CharacterHealth`, an `Item`, or anything else. Each case gets its own damage, effects and
 * hit callbacks. `AttachToObj` then either frees the rigidbody or freezes it and parents it so the
 * knife sticks.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using Interactables.Base;
using Interactables.Base.Interactions;
using Interactables.Items.Base;
using TinyMessenger;
using UnityEngine;

public class ThrowableKnife : ThrowableItem {
    public TrailRenderer TrailComp;

    private TinyMessageSubscriptionToken _onExplodeSubscriptionToken;
    public BoxCollider BoxPrefabCollider;

    private void Start() {
        player = GetComponentInParent<PlayerCharacter>();
    }

    protected virtual void HitCallback(GameObject activator) {
        MakePickable(isPickable);
    }

    /// <summary>
    /// The trail renderer follows the base class's show and hide requests.
    /// </summary>
    protected override void ShowTrace(bool show) {
        TrailComp.enabled = show;
    }

    public override void ThrowCallback(GameObject activator, Interaction interaction) {
        base.ThrowCallback(activator, interaction);
        // Low angular drag and a raised angular velocity cap let the 10000 torque on Y produce a
        // visible fast spin instead of being clamped.
        RigidBodyToMove.angularDrag = 1f;
        RigidBodyToMove.maxAngularVelocity = 1000f;
        RigidBodyToMove.AddTorque(0f, 10000f, 0f);
        HitCallback(activator);
    }

    protected override void TrajectoryFinish(Collider coll) {
        base.TrajectoryFinish(coll);

        // A null collider means the trajectory ended without a hit, so only the base handling
        // runs.
        if (coll != null) {
            CharacterHealth characterHealth = coll.gameObject.GetComponent<CharacterHealth>();
            Item collidedItem = coll.gameObject.GetComponent<Item>();

            //Am I hitting something that has health?!
            if (characterHealth != null) {
                // A character hit takes 1 point of physical damage. The knife then falls freely
                // instead of sticking to the character.
                characterHealth.ReceiveDamage(1f, DamageType.PHYSICAL);
                EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.BloodStrike, transform.position + new Vector3(0f, 0f, -2.1f), 15f);
                AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Player_Knife, gameObject);
                AttachToObj(coll.transform, false);

                // The integer overload of `Random.Range` returns 0 to 99, so values 0 to 50 (51 of
                // 100) hide the knife, which is about a 51% chance.
                if (Random.Range(0, 100) <= 50) {
                    gameObject.SetActive(false);
                }
                //Am I hitting something that CAN BE picked up/kicked off the table/etc?!
            }
            else if (collidedItem != null) {
                collidedItem.HitReactionCallback(gameObject);
                AttachToObj(coll.transform, false);
                //WellI guess I don't recognize you..
            }
            else { // um, ok. Maybe you have a HitReactable so I can stick to you?
                HitReactable hitReactable = coll.gameObject.GetComponent<HitReactable>();
                if (hitReactable != null) {
                    hitReactable.HitReactionCallback(gameObject);
                }

                // Only in this fallback case does the knife become kinematic and parented to the
                // collider, staying stuck to it.
                AttachToObj(coll.transform, true);
            }
        }
    }

    /// <summary>
    /// With `attach` false, the rigidbody is made non-kinematic and its parent is left unchanged.
    /// With `attach` true, physics is frozen and the transform is moved under `newParent`.
    /// </summary>
    private void AttachToObj(Transform newParent, bool attach) {
        if (!attach) {
            RigidBodyToMove.isKinematic = false;
        }
        else {
            RigidBodyToMove.isKinematic = true;
            RigidBodyToMove.transform.parent = newParent;
        }
    }

    protected override Interaction GetWorldUseInteraction() {
        return null;
    }
}

/*
 * Makes an object blow up once, either when its health runs out or when something asks it to.
 * Awake gathers child force vectors, damage slots and nested explodables. ExplodeIfPossible gates
 * the blast and may delay it. Explode then removes listed objects, spawns damage dealers through
 * each slot with this object excluded, fires the events, explodes the direct child explodables,
 * detaches, pushes the rigidbody, ignites any Flamable and publishes a message. canExplode is the
 * shared one-shot latch; nested explodables have it cleared in Awake, so they go off only through
 * their parent.
 */
using System;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;

using NodeCanvas.Framework;
using NodeCanvas.StateMachines;
using ParadoxNotion.Design;
using PigeonCoopToolkit.Effects.Trails;

using Interactables.Items.Base;
using Interactables.Items.Base.VolumeBuilders;

using Assets.Scripts.Audio;
using Assets.Scripts.Input;


[RequireComponent(typeof(Rigidbody))]
[DisallowMultipleComponent]
public class Explodable : MonoBehaviour, DamageTarget {

    public List<UnityEvent> OnExplodeEvents = new List<UnityEvent>();

    public List<GameObject> destroyOnExplode;

    public bool explodeInstantly;

    public bool explodeHard;

    public List<Drawer> drawerList = new List<Drawer>();

    private Rigidbody rb;

    private float startHealth;

    public float health = 100;

    public bool canExplode = true;

    private readonly List<ExplosionForceVector> explosionForceVectors =
            new List<ExplosionForceVector>();

    private readonly List<Explodable> childExplodables = new List<Explodable>();

    private readonly List<ExplosionDamageDealerSlot> explosionDamageSlots =
            new List<ExplosionDamageDealerSlot>();


    /// <inheritdoc />
    public void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = true, 
            string twitchID="") {

        AddDamageSelf(amount);
    }

    /// <summary>
    /// Health drops only while it is positive and is clamped at zero. Reaching zero clears
    /// explodeInstantly, so a damage kill goes off after a random 0.1–0.7 s. Later calls still
    /// reach ExplodeIfPossible, where the cleared latch makes them no-ops.
    /// </summary>
    public void AddDamageSelf(float value) {
        if (health > 0) {
            health -= value;
        }
        if (health <= 0) {
            health = 0;
            explodeInstantly = false;
            ExplodeIfPossible();
        }
    }

    /// <inheritdoc />
    public void ReceiveNonLethalDamage(float amount, string twitchID="") {
        ExplodeIfPossible();
    }

    /// <inheritdoc />
    public bool IsUnconcious() {
        return !canExplode;
    }

    /// <inheritdoc />
    public bool IsDead() {
        return canExplode;
    }

    public void Awake() {
        startHealth = health;
        rb = GetComponent<Rigidbody>();
        // Only direct transform children are scanned for force vectors and damage slots, not
        // deeper descendants.
        foreach (Transform child in transform) {
            var evc = child.GetComponent<ExplosionForceVector>();
            if (evc != null) {
                explosionForceVectors.Add(evc);
            }

            var dds = child.GetComponent<ExplosionDamageDealerSlot>();
            if (dds != null) {
                explosionDamageSlots.Add(dds);
            }
        }
        // GetComponentsInChildren includes this object, hence the skip. Every nested explodable at
        // any depth is disarmed, but only those whose nearest Explodable above their own parent is
        // this one are kept. Deeper ones are exploded by their own parent in turn.
        foreach (var explodable in GetComponentsInChildren<Explodable>()) {
            if (explodable == this) {
                continue;
            }
            explodable.canExplode = false;
            if (explodable.transform.parent.GetComponentInParent<Explodable>() != this) {
                continue;
            }
            childExplodables.Add(explodable);
        }
    }

    public void ExplodeIfPossible() {
        if (!canExplode) { return; }

        // In hard mode, each call while health is positive costs a tenth of the starting health
        // instead of exploding. With startHealth 100, ten calls bring health to zero and the
        // eleventh explodes.
        if ((explodeHard) && (health > 0)) {
            health -= startHealth / 10;
            return;
        }

        // The latch is set before the delayed Invoke, so repeated requests during the delay cannot
        // schedule a second blast.
        canExplode = false;

        if (explodeInstantly) {
            Explode();
        } else {
            Invoke("Explode", UnityEngine.Random.Range(0.1f, 0.7f));
        }

    }

    private void Explode() {

        // Set again here because child explodables are exploded directly, bypassing
        // ExplodeIfPossible.
        canExplode = false;

        AppController.instance.input.SetVibtation(20, 20, 0.2f, 0.2f);

        // Remove
        foreach (var obj in destroyOnExplode) {
            Destroy(obj);
        }

        // Deal damage
        var twitchID=GetComponent<Item>()?GetComponent<Item>().TwitchUserID:string.Empty;
        // The ID comes from an Item on this object if there is one. Passing this object as the
        // exclusion lets radius-based modifiers skip it.
        foreach (var dds in explosionDamageSlots) {
            dds.DealDamage(gameObject,twitchID);
        }

        Collider[] cols = this.GetComponents<Collider>();

        // Re-enables the colliders on this object itself, not on children.
        for (var i = 0; i < cols.Length; i++) {
            if(cols[i] != null)
                cols[i].enabled = true;
        }

        // Events
        for (var i=0; i<OnExplodeEvents.Count; i++) {
            if (OnExplodeEvents[i] == null) { continue; }
            OnExplodeEvents[i].Invoke();
        }

        // Children explodables
        foreach (var childExpl in childExplodables) {
            // Children explode in the same frame, before this object is unparented, with no random
            // delay of their own.
            childExpl.Explode();
        }

        // Set parent null
        transform.parent = null;

        // Apply explosion forces
        if ((explosionForceVectors.Count > 0) && (rb != null)) {
            rb.isKinematic = false;
            foreach (var explVect in explosionForceVectors) {
                rb.AddForceAtPosition(explVect.GetForce(), 
                    explVect.transform.position, ForceMode.Impulse);
            }
        }

        // Set aflame
        var flamable = GetComponent<Flamable>();
        if (flamable) {
            flamable.StartBurn();
        }

        drawerList.ForEach(e => e.AddStampDecal(DecalFXObj.DecalE.Fire));

        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Explode, transform.position);

        // Published last, after every effect above has been applied.
        Messenger.episode.Publish(new ObjectExplodedMessage(this));

    }
}

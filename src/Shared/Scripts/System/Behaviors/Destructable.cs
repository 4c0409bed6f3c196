/*
 * Lets an object be destroyed by damage, optionally breaking it into its child rigidbody pieces
 * first. Awake collects the child rigidbodies and freezes them with their colliders off, and
 * Activate frees them as detached physics objects. Without destructChild, any damage calls
 * Destruct, which publishes a destroy message, releases the pieces, runs onDestruct and destroys
 * the object after delay. With destructChild, the first damage releases the pieces and starts a
 * coroutine that later freezes them, deletes them one at a time and then calls Destruct; further
 * damage is ignored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Audio;
using UnityEngine;

public class Destructable : MonoBehaviour, DamageTarget
{
    List<Rigidbody> childRb = new List<Rigidbody>();
    public float delay;
    public float delayChild;

    public AudioBank.AudioSample OnActivate;

    public OnDestruct onDestruct;
    public OnDestruct onDestructChild;
    public OnReceiveDamage onReceiveDamage;

    public bool destructChild = false;
    private bool destructingChild = false;

    public float destroyInterval = 2.0f;

    public void Awake()
    {
        childRb.AddRange(GetComponentsInChildren<Rigidbody>());
        Reset();
    } 

	public void Reset()
	{
		foreach (Rigidbody rb in childRb)
		{
			rb.isKinematic = true;
			// Each child rigidbody is expected to carry a Collider on the same object.
			rb.GetComponent<Collider>().enabled = false;
		}
	}

    public void Activate()
    {
        if (OnActivate != AudioBank.AudioSample.None)
        {
            AppController.instance.audio.PlayOneShot(OnActivate, gameObject);
        }
        foreach (Rigidbody rb in childRb)
        {
            rb.isKinematic = false;
            // Unparenting keeps the pieces in the scene when Destruct destroys the parent object.
            rb.transform.parent = null;
            rb.GetComponent<Collider>().enabled = true;
        }
    }

	public IEnumerator DestructChild()
	{
        yield return new WaitForSeconds(delayChild);

        childRb.ForEach(e => e.isKinematic = true);
        // Removes one piece every destroyInterval seconds: for example, 4 pieces at 2.0 s take 8 s
        // after the delayChild wait.
        while (childRb.Count > 0)
        {
            Rigidbody rb = childRb.FirstOrDefault();
            yield return new WaitForSeconds(destroyInterval);
            childRb.Remove(rb);
            Destroy(rb.gameObject);
        }

        if (onDestructChild != null)
        {
            onDestructChild();
        }

        Destruct();
    }

    public void ReceiveDamage(float amount, DamageType damageType, bool isSuspicious = true, string twitchID = "")
	{
		if (onReceiveDamage != null)
		{
			onReceiveDamage();
		}

		if (destructChild) 
		{
			if (destructingChild)
			{
				return;
			}
			destructingChild = true;
			Activate ();
			StartCoroutine (DestructChild ());
        }
        else
        {
            Destruct();
        }
	}

    public void ReceiveNonLethalDamage(float amount, string twitchID = "")
    {
        Destruct();
    }

    public bool IsUnconcious()
    {
        return false;
    }

    public bool IsDead()
    {
        return false;
    }
	
    private void Destruct()
    {
        Messenger.episode.Publish<DestroyObjectMessage>(new DestroyObjectMessage(this));
        Activate();
        if (onDestruct != null)
        {
            onDestruct();
        }

        Destroy(gameObject, delay);
    }

    public delegate void OnDestruct();

    public delegate void OnReceiveDamage();
}

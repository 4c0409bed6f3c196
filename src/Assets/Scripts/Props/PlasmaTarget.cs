/*
 * Draws and maintains a lock-on marker linking a point in the world to the PlasmaGun that placed
 * it. Init plays a one-second lock-on animation and binds the gun. After that, Update redraws the
 * line every frame and destroys the marker once the gun moves too far away. However the marker is
 * destroyed, it removes itself from the gun's target list.
 */
using System.Collections.Generic;
using Assets.Scripts.Audio;
using Assets.Scripts.Misc.EmmiterPool;
using Assets.Scripts.TypingDictionary;
using Assets.Scripts.TypingDictionary.TypingEvents;
using Assets.Scripts.UI;
using DG.Tweening;
using UnityEngine;

public class PlasmaTarget : MonoBehaviour {
	
	/// <summary>
	/// Gun that placed this marker; set by Init and cleared on destroy.
	/// </summary>
	PlasmaGun playerGunOwner;
	public LineRenderer LineRendererComp;
	
	bool _isInited;
	bool _isDestructed;

	public GameObject LockOnContainer;
	public GameObject LonckOnPartUL;
	public GameObject LonckOnPartDL;
	public GameObject LonckOnPartUR;
	public GameObject LonckOnPartDR;
	public void Init(PlasmaGun owner)
	{
		if (_isInited) {
			return;
		}
		// Spins the lock-on ring by 300 degrees per loop over two incremental loops, 600 degrees
		// in total.
		LockOnContainer.transform.DOBlendableLocalRotateBy(new Vector3(0,0,300),1f).SetLoops(2, LoopType.Incremental).SetEase(Ease.OutCirc);
		
		// The corner pieces start 5 units along their local left and slide back to their local
		// origin within one second, giving the closing-in effect.
		LonckOnPartUL.transform.Translate(-Vector3.right*5);
		LonckOnPartDL.transform.Translate(-Vector3.right*5);
		LonckOnPartUR.transform.Translate(-Vector3.right*5);
		LonckOnPartDR.transform.Translate(-Vector3.right*5);
		LonckOnPartUL.transform.DOLocalMove(Vector3.zero, 1f);
		LonckOnPartDL.transform.DOLocalMove(Vector3.zero, 1f);
		LonckOnPartUR.transform.DOLocalMove(Vector3.zero, 1f);
		LonckOnPartDR.transform.DOLocalMove(Vector3.zero, 1f);

		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Predator_Aim, gameObject);
		playerGunOwner = owner;
		_isInited = true;
	}

	public void Update()
	{
		RenderLines();
	}

	void RenderLines()
	{
		if (playerGunOwner != null && !_isDestructed) {
			LineRendererComp.SetPosition(0, gameObject.transform.position);
			LineRendererComp.SetPosition(1, playerGunOwner.transform.position);
			
			// With the default DistanceToBreakTarget of 20, a gun 20 or more units away breaks the
			// lock.
			if (Vector3.Distance(playerGunOwner.transform.position, transform.position)>=playerGunOwner.DistanceToBreakTarget) {
				Destruct();
			}
		}
	}

	public void Destruct()
	{
		// Repeated calls are ignored, because the gun and the distance check can both destroy the
		// same marker.
		if (_isDestructed) {
			return;
		}
		Destroy(gameObject);
		_isDestructed = true;
	}

	public void OnDestroy()
	{
		// Covers destruction that bypassed Destruct, such as the object the marker was parented to
		// being destroyed.
		if (!_isDestructed) {
			Destruct();
		}
		// Keeps the gun's list free of destroyed markers, whichever way this one was removed.
		playerGunOwner.PlasmaTargetsList.Remove(this);
		playerGunOwner = null;
	}
}

/*
 * Flies a projectile toward a world point and turns it into a damage burst either when it arrives
 * or when it touches something. LaunchToPoint aims the object and tweens it to the point.
 * Meanwhile FixedUpdate sweeps the box collider along the motion to catch anything in the way
 * before the tween ends. Both paths reach Explode, which hands off through FireCallback to
 * StunExplode; StunExplode spawns the damage dealer and destroys the bullet. The launcher sets
 * ownerId so the sweep skips the shooter.
 */
using Assets.Scripts.Audio;
using Assets.Scripts.TwitchControllers;
using Assets.Scripts.UI;
using DG.Tweening;
using UnityEngine;
using Assets.Scripts.Misc.EmmiterPool;
using PigeonCoopToolkit.AllTheTags.Internal;
using Assets.Scripts.Characters.PlayerCharacter;

public class PlasmaBullet : MonoBehaviour {

	public Rigidbody rigidBodyComp;
	public BoxCollider collider;
	public LayerMask layerMask;
	/// <summary>
	/// Position at the end of the last FixedUpdate; its gap to the current position gives the sweep
	/// direction and length.
	/// </summary>
	private Vector3 _prevPostion = Vector3.zero;
	private Vector3 _targetPos = Vector3.zero;
	public GameObject damageDealerPrefab;
	/// <summary>
	/// Set once FixedUpdate triggers an explosion, so later physics steps stop sweeping and cannot
	/// cause a second explosion.
	/// </summary>
	private bool _isExploded;

	public delegate void OnExploded();
	public float explosionDelayMin = 5f;
	public float explosionDelayMax = 5f;
	public int ownerId;

	

	public void Start()
	{		
		EmmiterPoolController.Instance.Emmit(EmmiterPoolController.EmmiterPoolE.ShokerSparks, transform, false, 0.3f);
		// Seeds the sweep origin so the first FixedUpdate measures movement from where the bullet
		// actually started.
		_prevPostion = transform.position;
	}

	public void LaunchToPoint(Vector3 targetPos)
	{
		var rot = Quaternion.LookRotation(targetPos - transform.position);
		transform.rotation = rot;
		_targetPos = targetPos;
		// Tween duration shrinks with distance: for a point 50 units away it is 0.35 - 0.05 = 0.30
		// seconds. When the tween finishes the bullet explodes with no target, even if the sweep
		// found no hit.
		transform.DOMove(targetPos, 0.35f - Vector3.Distance(targetPos, transform.position)*0.001f)
		.SetEase(Ease.OutSine)
		.OnComplete(()=>{Explode(null);return;});
		
	}

	private void FixedUpdate()
	{
		if (_isExploded) {
			return;
		}
		// Casts the box at half the collider's size from the current position along the last
		// step's direction, for the distance moved in that step, so contacts still register when
		// the bullet moves fast between physics steps.
		RaycastHit[] hits = Physics.BoxCastAll(transform.position, collider.size*0.5f, (transform.position - _prevPostion).normalized,
									transform.rotation, Vector3.Distance(transform.position, _prevPostion), layerMask);
		if (hits.Length > 0) {
			foreach(RaycastHit hit in hits)
			{				
				// Skips the bullet itself and the shooter's transform, whose ID the gun stored in
				// ownerId; the first other hit ends the sweep.
				if (hit.transform.GetInstanceID()!= transform.GetInstanceID()&& hit.transform.GetInstanceID() != ownerId)
				{
					Explode(hit.transform.gameObject);
					// Characters within 10 units are alerted only on a contact hit; reaching the
					// target point does not alert them.
					EpisodeController.instance.characters.AlertAllCharactersAroundPoint(transform, 10f);
					_isExploded = true;
					return;
				}
			}
			
		}
		// Fallback for arriving within 0.1 units of the target point without touching anything.
		if (Vector3.Distance(_targetPos, transform.position)<0.1f)
		{
			Explode(null);
			_isExploded = true;
		}
		_prevPostion = transform.position;
	}

	private void Explode(GameObject target)
	{
		FireCallback(target);
		// Destroy in StunExplode is deferred to the end of the frame, so the sound can still be
		// attached to this object here.
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Predator_Explode, gameObject);
	}

	

	private void ImpactObj(GameObject target)
	{
		if (target == null) {
			return;
		}
	}

	protected virtual void StunExplode()
	{
		
		if (damageDealerPrefab != null) {
			var go = Instantiate(damageDealerPrefab, transform.position, Quaternion.identity) as GameObject;
			if (go != null) {
				var dd = go.GetComponent(typeof(DamageDealerBase)) as DamageDealerBase;
				if (dd != null) {
					// The damage dealer receives the Twitch user ID of an Item component on the
					// bullet, or an empty string when there is none.
					var twitchUserID = !this.GetComponent<Interactables.Items.Base.Item>() ? string.Empty : GetComponent<Interactables.Items.Base.Item>().TwitchUserID;
					dd.DealDamage(twitchUserID);
				}						
			}
		}
		Destroy(gameObject);
	}
	
	protected virtual void OnExplode(ObjectExplodedMessage objectExplodedMessage)
	{
		if (objectExplodedMessage.explodable.gameObject != gameObject) {
			return;
		}
		AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Bang);
	}

	protected virtual void FireCallback(GameObject activator)
	{
		StunExplode();
	}

	public void ExplodeCustom()
	{
		
	}

	public void OnDestroy()
	{
		
	}
}

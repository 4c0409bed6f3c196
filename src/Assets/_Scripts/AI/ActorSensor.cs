/*
 * Gives an AI actor its senses. It finds dead bodies, suspects, intruders and tagged characters
 * within sightRadius. A target counts as seen only when it passes a view-direction test and an
 * unobstructed raycast from lookPoint. Discovery state is kept as tags on the characters
 * themselves (REPORTED, BODY_COUNTED and others), so a body is counted once no matter which sensor
 * finds it. Noticing is a per-frame process: ProcessCharacterNoticing is called repeatedly and
 * adds up time until a delay is reached, while the actor's movement is paused and sightRadius is
 * doubled; EndCharacterNoticing restores both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Messaging;
using System.Collections;
using static Assets.Scripts.Audio.AudioBank;
using PigeonCoopToolkit.AllTheTags;

public class ActorSensor : ActorBase
{
    public Transform lookPoint;
    public bool blockIntruders = false;
    public float sightRadius;

    /// <summary>
    /// Radius around a dead body within which a visible player character is chosen as the suspect
    /// ahead of anyone else; read from config in Init.
    /// </summary>
    private float guaranteedPlayerSuspectRadius;
    
    public bool noticing = false;
    /// <summary>
    /// Seconds accumulated toward the current noticing delay; zeroed by EndCharacterNoticing.
    /// </summary>
    private float noticeIncrement;

    public override void Init()
    {
        base.Init();
        sightRadius = Game.context.config.characters.sightRadius;
        guaranteedPlayerSuspectRadius = Game.context.config.characters.guaranteedPlayerSuspectRadius;
        // Uses the existing child named VisualSensor as lookPoint, or creates it; every
        // line-of-sight raycast starts from this point.
        gameObject.FindOrCreateChildTransform("VisualSensor", ref lookPoint);
    }

    public CharacterBase ProcessDeadBodyDiscovery()
    {
        var bodies = GetVisibleDeadBody();

        if(bodies.Count() == 0)
        {
            return null;
        }

        // Takes the first visible body that is not reported, not an animal and not bagged. Bodies
        // already tagged REPORTED by any sensor are skipped, so repeated calls return null once
        // every visible body has been reported.
        CharacterBase discoverredBody = bodies.FirstOrDefault(b => !b.gameObject.HasTag("REPORTED") && !b.gameObject.HasTag("ANIMAL") && !b.gameObject.HasTag("BODY_BAGGED"));
        if (discoverredBody != null)
        {
            discoverredBody.gameObject.AddTag("REPORTED");

            // The BODY_COUNTED guard means BodyCountedMessage is published at most once per body,
            // whichever method tags it first.
            if (!discoverredBody.gameObject.HasTag("BODY_COUNTED"))
            {
                discoverredBody.gameObject.AddTag("BODY_COUNTED");
                Messenger.episode.Publish(new BodyCountedMessage(this));
            }
        }
        return discoverredBody;
    }

    /// <summary>
    /// Marks this sensor's own object as an already reported body and counts it once, using the
    /// same tags as ProcessDeadBodyDiscovery.
    /// </summary>
    public void ProcessSelfSpecialDeadBodyInit()
    {
        gameObject.AddTag("REPORTED");

        if (!gameObject.HasTag("BODY_COUNTED"))
        {
            gameObject.AddTag("BODY_COUNTED");
            Messenger.episode.Publish(new BodyCountedMessage(this));
        }
    }

    public CharacterBase ProcessSuspectSearch(CharacterBase deadBody)
    {
        var suspect = GetVisibleSuspectsAroundBody(actor.transform, deadBody.transform);
        return suspect;
    }

    /// <summary>
    /// Call this every frame while a character is being watched. It returns true only on the frame
    /// the accumulated time reaches delay. If the character drops out of view, noticing ends and
    /// false is reported through the callback. Example: a delay of 1.5 at 60 frames per second
    /// finishes after about 90 visible frames, and a delay of 0 finishes on the first visible call.
    /// An inactive sensor or a null character returns false without touching noticing state or
    /// calling the callback.
    /// </summary>
    public bool ProcessCharacterNoticing(CharacterBase character, float delay, Action<bool> onCharacterNoticingFinished)
    {
        if (ai.sensorInactive)
        {
            return false;
        }

        if (character == null)
        {
            return false;
        }
        
        StartCharacterNoticing(character);
        
        // Uses the raycast-only check, so once noticing has started the character does not need to
        // stay within the view angle.
        if (CanSeeSuspectCharacter(character))
        {
            if (noticeIncrement < delay)
            {
                noticeIncrement += Time.deltaTime;
                // Progress is elapsed time divided by required time, clamped to 0..1 for the HUD.
                hud.NoticingProgressOnUpdate(Mathf.Clamp01(noticeIncrement / delay));
                actor.movement.LookAt(character.hud.transform.position);
                return false;
            }

            EndCharacterNoticing(true);
            onCharacterNoticingFinished(true);
            return true;
        }
        EndCharacterNoticing(false);
        onCharacterNoticingFinished(false);
        return false;
    }

    private void StartCharacterNoticing(CharacterBase character)
    {
        // Guarded by noticing, so the sound, the HUD start, the movement pause and the radius
        // increase happen once per noticing session rather than every frame.
        if (!noticing)
        {
            if (character.gameObject.CompareTag("PlayerCharacter"))
            {
                AppController.instance.audio.PlayOneShot(AudioSample.Visual_Danger);
            }
            noticing = true;
            hud.NoticingProgressOnStart(character.hud);
            actor.movement.Pause();
            IncreaseSightRadius();
        }
    }

    public void CancelCharacterNoticing()
    {
        EndCharacterNoticing(false);
    }

    /// <summary>
    /// Undoes StartCharacterNoticing: resumes movement, clears the timer and returns sightRadius to
    /// the config value. state tells the HUD whether noticing succeeded.
    /// </summary>
    private void EndCharacterNoticing(bool state)
    {
        hud.NoticingProgressOnEnd(state);
        noticing = false;
        actor.movement.Resume();
        noticeIncrement = 0;
        ResetSightRadius();
    }

    public IEnumerable<CharacterBase> GetVisibleDeadBody()
    {
        var bodies = EpisodeController.instance.characters.GetAllDeadBodiesInRadius(transform, sightRadius);
        if (bodies.Count() == 0)
        {
            return bodies;
        }

        // Excludes the sensor's own object. The filter is deferred, so the sight and raycast tests
        // run each time the result is enumerated.
        return bodies.Where(body => IsInSight(body.transform) && RaycastDistanceTest(body.raycastingPoint.position) && body.gameObject != gameObject);
    }

    public CharacterBase GetVisibleSuspectedCharacter()
    {
        // Uses CanSeeCharacter, which also fails while the sensor is inactive or the character is
        // hidden. Suspects tagged BUSTED, CONCEALED or LOCKED are ignored.
        return EpisodeController.instance.characters.GetAllCharactersInRadiusWithTags(transform, sightRadius, "SUSPECT").FirstOrDefault(s => !s.gameObject.HasTag("BUSTED") && !s.gameObject.HasTag("CONCEALED") && !s.gameObject.HasTag("LOCKED") && CanSeeCharacter(s));
    }

    public CharacterBase GetVisibleIntruder()
    {
        if (blockIntruders)
        {
            return null;
        }

        var intruders = EpisodeController.instance.characters.GetAllCharactersInRadiusWithTags(transform, sightRadius, "INTRUDER");

        // The HAS_RED_CARD event is published whenever any intruder in radius carries that tag,
        // whether seen or not; those intruders are then excluded from the result.
        if (intruders.FirstOrDefault(intruder => intruder.gameObject.HasTag("HAS_RED_CARD")) != null)
        {
            var message = new FSMEventMessage("HAS_RED_CARD");
            Messenger.episode.Publish(message);
        }

        // Every candidate that reaches the lifted check must have a Liftable component, because
        // its flag is read without a null check.
        return intruders.FirstOrDefault(intruder => IsInSight(intruder.transform) && RaycastDistanceTest(intruder.raycastingPoint.position) && !intruder.gameObject.HasTag("POLICE") && !intruder.gameObject.HasTag("HAS_RED_CARD") && !intruder.specStatus.IsCloacked && !intruder.GetComponent<Liftable>().lifted);
    }

    public CharacterBase GetVisibleCharacterWithTag(string tag)
    {
        var list = EpisodeController.instance.characters.GetAllCharactersInRadiusWithTags(transform, sightRadius, tag);
        return list.FirstOrDefault(character => IsInSight(character.transform) && RaycastDistanceTest(character.raycastingPoint.position) && !character.specStatus.IsCloacked && !character.GetComponent<Liftable>().lifted);
    }

    public struct BodyAndSuspect
    {
        CharacterBase body;
        CharacterBase suspect;
    }

    /// <summary>
    /// Turns the actor toward the body, then prefers a visible player standing within
    /// guaranteedPlayerSuspectRadius of the body. Otherwise it takes the character closest to the
    /// body among those within the witness-to-body distance of it, leaving out itself, the dead,
    /// the cloaked and anyone behind a sight blocker. Example: a witness 8 units away considers
    /// characters within 8 units of the body. Returns null if no one qualifies.
    /// </summary>
    public CharacterBase GetVisibleSuspectsAroundBody(Transform witness, Transform body)
    {
        movement.LookAt(body.position);
        CharacterBase suspectUnderEyes;

        CharacterBase suspectStandAround = FindPlayerSuspectAroundBody(body, guaranteedPlayerSuspectRadius);
        if (suspectStandAround != null)
        {
            suspectUnderEyes = suspectStandAround;
        }
        else
        {
            suspectUnderEyes = EpisodeController.instance.characters.GetAllCharactersInRadius(body, Vector3.Distance(witness.position, body.position))
                .Where(suspect => suspect.gameObject != gameObject && !suspect.gameObject.HasTag("DEAD") && !suspect.specStatus.IsCloacked && RaycastDistanceTest(suspect.raycastingPoint.position))
                .OrderBy(c => Vector3.Distance(body.position, c.transform.position))
                .FirstOrDefault();
        }

        return suspectUnderEyes;
    }

    private CharacterBase FindPlayerSuspectAroundBody(Transform point, float radius)
    {
        // The player check uses the raycast-only test, so no view angle is required.
        return EpisodeController.instance.characters.GetAllCharactersInRadius(point, radius).FirstOrDefault(c => c.CompareTag("PlayerCharacter") && CanSeeSuspectCharacter(c));    
    }

    public bool CanSeePoint(Transform point)
    {
        return !actor.ai.sensorInactive && IsInSight(point) && RaycastDistanceTest(point.transform.position);
    }

    public bool CanSeePointAround(Transform point)
    {
        // Same as CanSeePoint, without the IsInSight view test.
        return !actor.ai.sensorInactive && RaycastDistanceTest(point.transform.position);
    }

    public bool CanSeeSuspectCharacter(CharacterBase character)
    {
        return character != null && !character.animations.isHidden && CanSeePointAround(character.raycastingPoint) && !character.specStatus.IsCloacked;
    }

    public bool CanSeeCharacter(CharacterBase character)
    {
        return character != null && !character.animations.isHidden && CanSeePoint(character.raycastingPoint) && !character.specStatus.IsCloacked;
    }

    /// <summary>
    /// True if the heading returned by Angle is within 45 degrees either way; otherwise defers to
    /// the facing test in IsInFront. Example: from (0,0,0) to (1,0,-1) gives -45 and passes, while
    /// to (1,0,1) gives -135 and falls through to IsInFront.
    /// </summary>
    public bool IsInSight(Transform otherTransform)
    {
        var angle = Angle(transform.position, otherTransform.position);
        if (angle <= 45f && angle >= -45f)
        {
            return true;
        }

        return IsInFront(otherTransform);
    }

    /// <summary>
    /// Heading in degrees, from -180 to 180, of the vector from to toward from on the x-z plane. It
    /// is 0 when to has the same x as from and a smaller z.
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to)
    {
        return Mathf.Atan2(from.x - to.x, from.z - to.z) * Mathf.Rad2Deg;
    }

    public bool IsInFront(Transform otherTransform)
    {
        // Facing is read from the sign of localScale.x: zero or positive means facing right.
        var facingRight = transform.localScale.x >= 0;
        var otherFacingRight = otherTransform.position.x > transform.position.x;

        // A target at exactly the same x does not count as being to the right, so it is in front
        // only when facing left.
        return facingRight && otherFacingRight || !facingRight && !otherFacingRight;
    }

    /// <summary>
    /// Fails when the target is farther than sightRadius from lookPoint, or when a ray from
    /// lookPoint toward it hits anything on the configured sightBlockers layers before reaching it.
    /// The debug ray is drawn red when blocked and yellow when clear.
    /// </summary>
    private bool RaycastDistanceTest(Vector3 target)
    {
        var distance = Vector3.Distance(lookPoint.position, target);
        if (distance > sightRadius)
        {
            return false;
        }
        var direction = target - lookPoint.position;
        bool marked_collision = false;
        if (Physics.Raycast(lookPoint.position, direction, distance, Game.context.config.characters.sightBlockers))
        {
            Debug.DrawRay(lookPoint.position, direction, Color.red);
            marked_collision = true;
        }
        else
        {
            Debug.DrawRay(lookPoint.position, direction, Color.yellow);
        }

        return !marked_collision;
    }

    public void IncreaseSightRadius()
    {
        // Set from the config value rather than from the current radius, so repeated calls never
        // go past twice the base.
        sightRadius = Game.context.config.characters.sightRadius * 2f;
    }

    public void ResetSightRadius()
    {
        sightRadius = Game.context.config.characters.sightRadius;
    }

    public void Save(ActorSave actorSave)
    {

    }

    public void Restore(ActorSave actorSave)
    {
        StopAllCoroutines();
    }

    void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.grey;
        // Draws the current radius, which shows the doubled value while noticing.
        Gizmos.DrawWireSphere(transform.position, sightRadius);
    }
}

using System.Collections;
using UnityEngine;

// The Predator's ultimate: a scan wave spreads from the Predator and a rope puller is dropped at its feet that
// drags the actors around to it; the puller ends the wave when it is done.
public class PredatorBuffSkill : SkillBase
{
    public ShadowDanceCameraEffect effect { get; private set; }

    public PullerItemUlt pullerPrefab;
    public float maxRadius = 10f;
    public float scanSpeed = 8f;

    public override void Init(PlayerCharacter owner)
    {
        base.Init(owner);
        // Reuses the camera's effect when one is already there, otherwise adds it.
        effect = EpisodeController.instance.cameras.currentCamera.cam.gameObject.GetComponent<ShadowDanceCameraEffect>();
        if (effect == null)
        {
            effect = EpisodeController.instance.cameras.currentCamera.cam.gameObject.AddComponent<ShadowDanceCameraEffect>();
        }
        effect.ScanDistance = 0f;
        effect.MaxScanDistance = maxRadius;
    }

    protected override IEnumerator StartUsageCor()
    {
        currentOwner.animations.anim.SetBool("SkillInUse", true);
        effect.ScannerOrigin = currentOwner.transform.position;

        PullerItemUlt puller = pullerPrefab != null
            ? Instantiate(pullerPrefab, currentOwner.transform.position, Quaternion.identity)
            : new GameObject("PullerItemUlt").AddComponent<PullerItemUlt>();
        // Set again because the fallback GameObject is created without a position.
        puller.transform.position = currentOwner.transform.position;
        puller.Radius = maxRadius;
        puller.Init(this);

        rechargeRate = 0f;
        Messenger.episode.Publish(new UseSkillMessage(currentOwner));

        float radius = 0f;
        // The wave grows by scanSpeed per unscaled second, so slowed time does not slow it. It
        // stops at maxRadius or once the puller is destroyed. With 10 and 8 it takes 1.25 seconds.
        while (radius < maxRadius && puller != null)
        {
            radius = Mathf.Min(maxRadius, radius + scanSpeed * Time.unscaledDeltaTime);
            effect.ScanDistance = radius;
            yield return null;
        }

        currentOwner.animations.anim.SetBool("SkillInUse", false);
        state = State.CHARGING;
    }
}

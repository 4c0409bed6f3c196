/*
 * Drives ambient decal sounds around the first player character. Start begins the fire, acid and
 * electric samples at zero volume on the object given to SetAudioRoot, then schedules
 * FindDecalsInRange. Every 2.5 seconds that scan counts nearby decal objects by element group and
 * turns each group's count into a volume. Stop clears the update flag and stops all three samples
 * at once.
 */
using UnityEngine;
using Assets.Scripts.Audio;

public class PlayerDecalsFinder : MonoBehaviour
{
    /// <summary>
    /// A field initializer runs when the component is created, so AppController.instance must
    /// already exist at that point.
    /// </summary>
    private AppControllerAudio _audio = AppController.instance.audio;

    private bool _needUpdate;
    private PlayerCharacter _player;
    private GameObject _audioRoot;

    public LayerMask DecalMask = 1 << Drawer.DECALS;
    private float _radius = 8f;
    private float _callDelay = 2.5f;

    public void SetAudioRoot(GameObject audioRoot)
    {
        _audioRoot = audioRoot;
    }

    public void Start()
    {
        _needUpdate = true;

        _audio.Play(_audioRoot, AudioBank.AudioSample.Decal_Fire, false);
        SetVolum(AudioBank.AudioSample.Decal_Fire, 0);
        _audio.Play(_audioRoot, AudioBank.AudioSample.Decal_Acid, false);
        SetVolum(AudioBank.AudioSample.Decal_Acid, 0);
        _audio.Play(_audioRoot, AudioBank.AudioSample.Decal_Electric, false);
        SetVolum(AudioBank.AudioSample.Decal_Electric, 0);


        // Invoke finds the method by name, so renaming FindDecalsInRange silently breaks the loop.
        Invoke("FindDecalsInRange", _callDelay);
    }

    public void Stop()
    {
        _needUpdate = false;

        _audio.Stop(_audioRoot, AudioBank.AudioSample.Decal_Fire, FMOD.Studio.STOP_MODE.IMMEDIATE);
        _audio.Stop(_audioRoot, AudioBank.AudioSample.Decal_Acid, FMOD.Studio.STOP_MODE.IMMEDIATE);
        _audio.Stop(_audioRoot, AudioBank.AudioSample.Decal_Electric, FMOD.Studio.STOP_MODE.IMMEDIATE);
    }
    
    /// <summary>
    /// Clamps to 0..1 and maps each decal sample to its own volume parameter name; any other sample
    /// is ignored.
    /// </summary>
    private void SetVolum(AudioBank.AudioSample sample, float value)
    {
        value = Mathf.Clamp01(value);

        if (sample == AudioBank.AudioSample.Decal_Fire)
            _audio.SetTriggerParam(AudioBank.AudioSample.Decal_Fire, "FireDecal_Volume", value);
        else if (sample == AudioBank.AudioSample.Decal_Acid)
            _audio.SetTriggerParam(AudioBank.AudioSample.Decal_Acid, "AcidDecal_Volume", value);
        else if (sample == AudioBank.AudioSample.Decal_Electric)
            _audio.SetTriggerParam(AudioBank.AudioSample.Decal_Electric, "ElectricDecal_Volume", value);
    }

    private void FindDecalsInRange()
    {
        // Rescheduling comes before the work, so the scan keeps repeating even when it returns
        // early below. After Stop, a pending call still runs once but exits here without
        // rescheduling.
        if (_needUpdate)
            Invoke("FindDecalsInRange", _callDelay);
        else return;

        // The player is looked up on every scan, so a missing player only skips this pass.
        _player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        if (_player == null) return;

        Collider[] decals = Physics.OverlapSphere(_player.transform.localPosition, _radius, DecalMask);
        // With nothing in range, all three groups are muted.
        if (decals.Length == 0)
        {
            SetVolum(AudioBank.AudioSample.Decal_Fire, 0);
            SetVolum(AudioBank.AudioSample.Decal_Acid, 0);
            SetVolum(AudioBank.AudioSample.Decal_Electric, 0);
            return;
        }

        int fires = 0;
        int acids = 0;
        int electrs = 0;

        foreach(var d in decals)
        {
            DecalFXObj decalFx = d.GetComponent<DecalFXObj>();
            // Colliders without a DecalFXObj, and elements not listed in the switch, add to no
            // group.
            if (decalFx != null)
            {
                switch(decalFx.GetcurrElement())
                {
                    case DecalFXObj.DecalE.BurningOil:
                    case DecalFXObj.DecalE.BurningAcid:
                    case DecalFXObj.DecalE.Fire:
                        fires++;
                        break;

                    case DecalFXObj.DecalE.ElectricWater:
                    case DecalFXObj.DecalE.Electricity:
                        electrs++;
                        break;

                    case DecalFXObj.DecalE.Acid:
                    case DecalFXObj.DecalE.AcidCloud:
                        acids++;
                        break;
                }
            }
        }
        
        // One decal gives 0.5 + 0.2 = 0.7 and two give 0.9. Three give 1.1, which SetVolum clamps
        // to 1, so the volume stops growing after three.
        SetVolum(AudioBank.AudioSample.Decal_Fire, fires == 0 ? 0f : 0.5f + (0.2f * (float)fires));
        SetVolum(AudioBank.AudioSample.Decal_Acid, acids == 0 ? 0f : 0.5f + (0.2f * (float)acids));
        SetVolum(AudioBank.AudioSample.Decal_Electric, electrs == 0 ? 0f : 0.5f + (0.2f * (float)electrs));
    }
}

/*
 * Central audio controller built on FMOD Studio that plays, stops and mixes game sound. One-shot
 * sounds are fire-and-forget. Tracked instances are kept per owning GameObject and sample so that
 * a replay first stops the previous instance. Level audio depends on scene objects under
 * "LevelAudioTriggers": emitters under PlayerTriggers drive the gameplay music, and StepZones
 * select the footstep surface. Init must run before anything else, because it creates the sample
 * bank and the dictionaries and looks up the buses. InitLevelAudio is called per level to rescan
 * triggers and start a self-repeating check that keeps gameplay music playing.
 */
using System.Collections.Generic;
using System.Linq;
using static EpisodeController;
using FMOD.Studio;
using FMODUnity;
using UnityEngine;
using Assets.Scripts.Audio;
using UnityEngine.Experimental.PlayerLoop;

public class AppControllerAudio : AppControllerBase
{
    /// <summary>
    /// Mixing states handled by SwitchAudioMode; ToAim is pinned to 10, so FromAim is 11.
    /// </summary>
    public enum AudioMode : int
    {
        Mute,
        Menu,
        Loading,
        Pause,
        GamePlay,
        Cutscene,
        ToAim = 10,
        FromAim
    }

    private bool _doDebug = false;

    private AudioBank _bank;

    /// <summary>
    /// Tracked instances per owner: at most one live instance per sample per GameObject, and an
    /// owner's entry is removed once its inner map is empty.
    /// </summary>
    private Dictionary<GameObject, Dictionary<AudioBank.AudioSample, FMOD.Studio.EventInstance>> _audioEvents;
    /// <summary>
    /// Level music and ambience emitters found under PlayerTriggers, keyed by the sample their
    /// event maps to in the bank.
    /// </summary>
    private Dictionary<AudioBank.AudioSample, StudioEventEmitter> _levelTriggers;

    private StepAudioController _stepAudioController;

    private PlayerDecalsFinder _playerDecalsFinder;

    private Bus _masterChanel;
    private Bus _menuChanel;
    private Bus _musicChanel;
    private Bus _sfxChanel;
    private Bus _cutsceneChanel;
    private Bus _predatorChanel;

    /// <summary>
    /// Last volumes from the options, in 0..1; the mode switches restore buses to these values
    /// after muting them.
    /// </summary>
    private float _masterVolum;
    private float _menuVolum;
    private float _musicVolum;
    private float _sfxVolum;
    private float _cutsceneVolum;

    /// <summary>
    /// Set only when PlayerTriggers was found; the trigger parameter methods refuse to work while
    /// it is false.
    /// </summary>
    private bool _useLevelTriggers;
    private bool _useLevelStep;
    private GameObject _audioRoot;
    /// <summary>
    /// GameMusic CutOff and Reverb saved before pause or aim changes them, so they can be put back
    /// later; both paths share these two fields.
    /// </summary>
    private float _gameMusicCutOff;
    private float _gameMusicReverb;

    /// <summary>
    /// Seconds between CheckPlaying runs.
    /// </summary>
    private float CheckPlayingStep = 3f;

    public bool IsInited { get; private set; }
    
    /// <summary>
    /// Must run before any other member, since every other method uses the bank, dictionaries or
    /// buses created here.
    /// </summary>
    public void Init()
    {
        Log("Init");
        _bank = new AudioBank();

        _audioEvents = new Dictionary<GameObject, Dictionary<AudioBank.AudioSample, EventInstance>>();
        _levelTriggers = new Dictionary<AudioBank.AudioSample, StudioEventEmitter>();

        _useLevelTriggers = false;
        _useLevelStep = false;

        _audioRoot = AppController.instance.gameObject;
        // A helper object is created as a child of the app controller, so it lives and dies with
        // it; the mode switches start and stop it.
        _playerDecalsFinder = new GameObject ("PlayerDecalsFinder").AddComponent<PlayerDecalsFinder>();
        _playerDecalsFinder.gameObject.transform.parent = _audioRoot.transform;
        _playerDecalsFinder.SetAudioRoot(_audioRoot);

        // The master bank is loaded only once, and the bus lookups in InitChanels come after it,
        // because FMOD buses exist only once their bank is loaded.
        if (!RuntimeManager.HasBanksLoaded)
        {
            RuntimeManager.LoadBank("MasterBank", false);
        }
        Log("Bank: " + RuntimeManager.HasBanksLoaded);

        InitChanels();

        IsInited = true;
    }

    public GameObject GetAudioRoot()
    {
        return _audioRoot;
    }

    /// <summary>
    /// Инициализация триггеров, контроллеров для уровней
    /// </summary>
    public void InitLevelAudio()
    {
        Log("InitLevelAudio");
        // Tracked sounds on the app root and its child emitters are stopped before the new level's
        // triggers are collected.
        StopAllObjAudio(_audioRoot, false);
        // Clearing the flag forces FindLevelAudioTriggers to rescan instead of returning early.
        _useLevelTriggers = false;
        FindLevelAudioTriggers();
        InitStepController();
        
        Log("Set Ivoke: CheckPlaying");
        // Starts the periodic music check; CheckPlaying reschedules itself every CheckPlayingStep
        // seconds from then on.
        Invoke("CheckPlaying", CheckPlayingStep);
    }

    #region Main

    /// <summary>
    /// Untracked one-shot at a world position, origin by default; it cannot be stopped later
    /// through this class.
    /// </summary>
    public void PlayOneShot(AudioBank.AudioSample sample, Vector3 position = new Vector3())
    {
        RuntimeManager.PlayOneShot(_bank.GetEventBySample(sample), position);
    }

    public void PlayOneShot(AudioBank.AudioSample sample, GameObject positionGO)
    {
        PlayOneShot(sample, positionGO.transform.position);
    }

    /// <summary>
    /// Tracked playback: the instance is keyed by parent and sample so that Stop, StopAllObjAudio
    /// or StopAllAudio can end it later.
    /// </summary>
    public void Play(GameObject parent, AudioBank.AudioSample sample, bool attachToParent = false)
    {
        if (parent == null)
        {
            Log("Play for NULL: " + sample);
            return;
        }

        // Ending any earlier instance of the same sample keeps the inner dictionary's Add below
        // from failing on a duplicate key.
        Stop(parent, sample);

        if (!_audioEvents.ContainsKey(parent))
        {
            _audioEvents.Add(parent, new Dictionary<AudioBank.AudioSample, EventInstance>());
        }

        FMOD.Studio.EventInstance evenInstance = RuntimeManager.CreateInstance(_bank.GetEventBySample(sample));
        Vector3 pos = parent.transform.position;
        // The 3D position is set once from the parent; without attachToParent the sound does not
        // follow the object afterwards.
        evenInstance.set3DAttributes(RuntimeUtils.To3DAttributes(pos));

        if (attachToParent)
        {
            RuntimeManager.AttachInstanceToGameObject(evenInstance, parent.transform, parent.GetComponent<Rigidbody>());
        }

        evenInstance.start();
        // Release right after start lets FMOD free the instance once it finishes, while the stored
        // handle can still be used to stop it.
        evenInstance.release();
        
        _audioEvents[parent].Add(sample, evenInstance);
    }
    
    /// <summary>
    /// Does nothing when the pair is not tracked; removes the owner entry after its last sample is
    /// stopped.
    /// </summary>
    public void Stop(GameObject parent, AudioBank.AudioSample sample, STOP_MODE stopMode = STOP_MODE.IMMEDIATE)
    {
        if (_audioEvents.ContainsKey(parent) && _audioEvents[parent].ContainsKey(sample))
        {
            _audioEvents[parent][sample].stop(STOP_MODE.IMMEDIATE);
            _audioEvents[parent].Remove(sample);

            if (_audioEvents[parent].Count == 0)
            {
                _audioEvents.Remove(parent);
            }
        }
    }

    /// <summary>
    /// Stops every tracked sample of the owner plus every StudioEventEmitter on it or its children;
    /// withTrigger also stops the child named AudioEmitter.
    /// </summary>
    public void StopAllObjAudio(GameObject parent, bool withTrigger = false, STOP_MODE stopMode = STOP_MODE.IMMEDIATE)
    {
        if (_audioEvents.ContainsKey(parent))
        {
            foreach (var sample in _audioEvents[parent].Keys)
            {
                _audioEvents[parent][sample].stop(stopMode);
            }
            // The owner is removed after the loop, because removing keys while enumerating a
            // dictionary throws.
            _audioEvents.Remove(parent);
            
            if(withTrigger) StopObjectAudioTrigger(parent);
        }

        var emitters = parent.GetComponentsInChildren<StudioEventEmitter>();

        if (emitters.Any())
        {
            foreach (var emitter in emitters)
            {
                emitter.Stop();
            }
        }
    }
    
    /// <summary>
    /// Stops every tracked instance on every owner, then fades out anything else on the music and
    /// SFX buses, including untracked one-shots.
    /// </summary>
    private void StopAllAudio()
    {
        foreach (var parent in _audioEvents.Keys)
        {
            foreach (var sample in _audioEvents[parent].Keys)
            {
                _audioEvents[parent][sample].stop(STOP_MODE.IMMEDIATE);
            }
        }
        _audioEvents.Clear();
        
        _musicChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);
        _sfxChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);
    }

    #endregion

    #region Chanels

    /// <summary>
    /// Инициализация основных шин
    /// </summary>
    private void InitChanels()
    {
        Log("InitChanels");
        // "bus:/" is the FMOD master bus; the other paths are buses of the loaded bank.
        _masterChanel = RuntimeManager.GetBus("bus:/");
        _menuChanel = RuntimeManager.GetBus("bus:/Menu");
        _musicChanel = RuntimeManager.GetBus("bus:/Music");
        _sfxChanel = RuntimeManager.GetBus("bus:/SFX");
        _cutsceneChanel = RuntimeManager.GetBus("bus:/Cutscenes");
        _predatorChanel = RuntimeManager.GetBus("bus:/PredatorSFX");
    }

    /// <summary>
    /// Stores the option volumes and applies them to each bus; the predator bus starts at 0 here
    /// and is raised only through the SFX case of SetVolum.
    /// </summary>
    public void SetParamVolum(Options.OptionsValues values)
    {
        _masterVolum = values.masterVolume;
        _menuVolum = values.musicVolume;
        _musicVolum = values.musicVolume;
        _sfxVolum = values.effectsVolume;
        _cutsceneVolum = values.voiceVolume;

        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.Master, _masterVolum);
        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.Music, _musicVolum);
        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.Menu, _menuVolum);
        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.SFX, _sfxVolum);
        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.Cutscenes, _cutsceneVolum);

        AppController.instance.audio.SetVolum(AudioBank.AudioChanel.Predator, 0f);
    }

    /// <summary>
    /// Установить громкость для шины
    /// </summary>
    public void SetVolum(AudioBank.AudioChanel chanel, float volume)
    {
        // Input is clamped to 0..1, so for example 1.4 becomes 1.
        volume = Mathf.Clamp01(volume);

        switch (chanel)
        {
            case AudioBank.AudioChanel.Master:
                _masterChanel.setVolume(volume);
                break;
            case AudioBank.AudioChanel.Menu:
                _menuChanel.setVolume(volume);
                break;
            case AudioBank.AudioChanel.Music:
                _musicChanel.setVolume(volume);
                break;
            case AudioBank.AudioChanel.SFX:
                // A zero volume silences both effects buses. Any other value restores the stored
                // _sfxVolum, and the predator bus gets it too only when the current save's player
                // type is Predator.
                if (volume == 0f)
                {
                    _sfxChanel.setVolume(0f);
                    _predatorChanel.setVolume(0f);
                }
                else
                {
                    CharacterTypeE curChar = CharacterTypeE.None;
                    // When there is no save controller or no current save data, the player type
                    // stays None and the predator bus is muted.
                    if (AppController.instance.saveGame.saveGameSlotController != null &&
                        AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData() != null)
                    {
                        curChar = AppController.instance.saveGame.saveGameSlotController.GetCurrentSaveGameData()
                            .GetPlayerType();
                    }

                    if (curChar == CharacterTypeE.Predator)
                    {
                        _sfxChanel.setVolume(_sfxVolum);
                        _predatorChanel.setVolume(_sfxVolum);
                    }
                    else
                    {
                        _sfxChanel.setVolume(_sfxVolum);
                        _predatorChanel.setVolume(0f);
                    }
                }

                break;
            case AudioBank.AudioChanel.Cutscenes:
                _cutsceneChanel.setVolume(volume);
                break;
        }
    }

    /// <summary>
    /// Получить текущий волюм шины
    /// </summary>
    public float GetVolum(AudioBank.AudioChanel chanel)
    {
        // Returns 0 for a channel with no case; the second value returned by getVolume is
        // discarded.
        float volume = 0f;
        float pitch = 0f;

        switch (chanel)
        {
            case AudioBank.AudioChanel.Master:
                _masterChanel.getVolume(out volume, out pitch);
                break;
            case AudioBank.AudioChanel.Menu:
                _menuChanel.getVolume(out volume, out pitch);
                break;
            case AudioBank.AudioChanel.Music:
                _musicChanel.getVolume(out volume, out pitch);
                break;
            case AudioBank.AudioChanel.SFX:
                _sfxChanel.getVolume(out volume, out pitch);
                break;
            case AudioBank.AudioChanel.Cutscenes:
                _cutsceneChanel.getVolume(out volume, out pitch);
                break;
            case AudioBank.AudioChanel.Predator:
                _predatorChanel.getVolume(out volume, out pitch);
                break;
        }

        return volume;
    }

    /// <summary>
    /// Silences effects, music and cutscenes but leaves the menu and master buses alone.
    /// </summary>
    public void MuteAmbience()
    {
        SetVolum(AudioBank.AudioChanel.SFX, 0);
        SetVolum(AudioBank.AudioChanel.Music, 0);
        SetVolum(AudioBank.AudioChanel.Cutscenes, 0);
    }

    public void Mute(bool mute = true)
    {
        // Unmuting restores the stored master volume, not the value the bus had before muting.
        SetVolum(AudioBank.AudioChanel.Master, mute ? 0f : _masterVolum);
    }

    #endregion

    #region LevelTriggers

    /// <summary>
    /// Ищем контроллер, под именем PlayerTriggers, там забиты все аудио-триггеры
    /// </summary>
    private void FindLevelAudioTriggers()
    {
        // Once triggers are loaded, repeated calls are no-ops until InitLevelAudio or
        // SwitchToLoading clears the flag.
        if (_useLevelTriggers) return;
        
        Log("FindLevelAudioTriggers");
        
        var lvlTriggers = GameObject.Find("LevelAudioTriggers/PlayerTriggers");

        if (lvlTriggers == null)
        {
            _useLevelTriggers = false;
            Log("LevelTriggers not inited");
            return;
        }
        _useLevelTriggers = true;
        
        // Old emitters are stopped and the dictionary cleared before the new ones are added.
        if(_levelTriggers.Count > 0) StopLevelAudioTriggers();
        
        var level_triggers = lvlTriggers.GetComponents<StudioEventEmitter>();
        foreach (var trigger in level_triggers)
        {
            // Dictionary.Add throws if two emitters on PlayerTriggers map to the same sample.
            _levelTriggers.Add(_bank.GetKeyByEvent(trigger.Event), trigger);
        }
    }

    /// <summary>
    /// Запустить аудио-триггер
    /// </summary>
    private void PlayLevelAudioTrigger(AudioBank.AudioSample sample)
    {
        if (_levelTriggers.ContainsKey(sample))
        {
            _levelTriggers[sample].Play();
        }
    }

    /// <summary>
    /// Остановить аудио-триггер
    /// </summary>
    private void StopLevelAudioTrigger(AudioBank.AudioSample sample)
    {
        if (_levelTriggers.ContainsKey(sample))
        {
            _levelTriggers[sample].Stop();
        }else Log("StopLevelAudioTrigger not find: " + sample);
    }

    /// <summary>
    /// Остановить все аудио-триггеры
    /// </summary>
    public void StopLevelAudioTriggers()
    {
        if (!_useLevelTriggers)
        {
            Log("LevelTriggers not inited");
            return;
        }

        foreach (var trigger in _levelTriggers)
        {
            trigger.Value.Stop();
        }
        _levelTriggers.Clear();
    }
    
    /// <summary>
    /// Установить параметр для аудио-триггера
    /// </summary>
    public void SetTriggerParam(AudioBank.AudioSample sample, string paramName, float value)
    {
        if (!_useLevelTriggers)
        {
            Log("LevelTriggers not inited");
            return;
        }

        if (_levelTriggers.ContainsKey(sample))
        {
            _levelTriggers[sample].SetParameter(paramName, value);
        }
        else
        {
            Log("Can`t find trigger: " + sample);
        }
    }

    /// <summary>
    /// Restarts the GameMusic emitter around the change so the new parameter value is picked up on
    /// play. First throws when the emitter has no parameter with that name; a missing sample only
    /// restarts the music.
    /// </summary>
    public void ChangeTriggerParam(AudioBank.AudioSample sample, string paramName, float value)
    {
        StopLevelAudioTrigger(AudioBank.AudioSample.GameMusic);
        if (_levelTriggers.ContainsKey(sample))
        {
            _levelTriggers[sample].Params.First(prm => prm.Name.Equals(paramName)).Value = value;
        }

        PlayLevelAudioTrigger(AudioBank.AudioSample.GameMusic);
    }

    /// <summary>
    /// Получить параметр аудио-триггера
    /// </summary>
    /// <param name="sample">Сэмпл</param>
    /// <param name="paramName">Имя параметра</param>
    public float GetTriggerParam(AudioBank.AudioSample sample, string paramName)
    {
        // -1 signals that no trigger is loaded or the sample is missing; callers such as
        // ValueModify and the track picker treat it as no value.
        if (!_useLevelTriggers)
        {
            Log("LevelTriggers not inited");
            return -1f;
        }
        
        if (_levelTriggers.ContainsKey(sample))
        {
            return _levelTriggers[sample].Params.First(prm => prm.Name.Equals(paramName)).Value;
        }
        
        Log("GetTriggerParam: can`t find <b>" + sample + "</b>");
        return -1f;
    }

    /// <summary>
    /// Остановить прицеплённые к объекту аудио-тригеры
    /// </summary>
    public void StopObjectAudioTrigger(GameObject parent)
    {
        // Only a direct child named exactly AudioEmitter is checked, and only its first
        // StudioEventEmitter is stopped.
        var audioEmitter = parent.transform.FindChild("AudioEmitter");

        if (audioEmitter == null)
        {
            return;
        }

        var emitter = audioEmitter.GetComponent<StudioEventEmitter>();
        if (emitter != null) emitter.Stop();
    }

    #endregion

    #region SpecialMode

    public void SwitchAudioMode(AudioMode mode)
    {
        Log("<color=yellow>Mode: </color>" + mode);
        switch (mode)
        {
            case AudioMode.Mute:
                SwitchToMute();
                break;
            case AudioMode.Menu:
                SwitchToMenu();
                break;
            case AudioMode.Loading:
                SwitchToLoading();
                break;
            case AudioMode.Pause:
                SwitchToPause();
                break;
            case AudioMode.GamePlay:
                SwitchToGameplay();
                break;
            case AudioMode.Cutscene:
                SwitchToCutscenes();
                break;
            case AudioMode.ToAim:
                SwitchToAim();
                break;
            case AudioMode.FromAim:
                SwitchFromAim();
                break;
        }
    }

    /// <summary>
    /// Fades out all events on the menu, music, SFX and cutscene buses, zeroes their volumes, then
    /// stops tracked and app-root sounds.
    /// </summary>
    private void SwitchToMute()
    {
        _menuChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);
        _musicChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);
        _sfxChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);
        _cutsceneChanel.stopAllEvents(STOP_MODE.ALLOWFADEOUT);

        SetVolum(AudioBank.AudioChanel.Menu, 0f);
        SetVolum(AudioBank.AudioChanel.Music, 0f);
        SetVolum(AudioBank.AudioChanel.SFX, 0f);
        SetVolum(AudioBank.AudioChanel.Cutscenes, 0f);

        _playerDecalsFinder.Stop();
        StopAllObjAudio(_audioRoot);

        StopAllAudio();
    }

    /// <summary>
    /// Keeps the menu bus at its option volume while silencing the rest. Clearing _useLevelTriggers
    /// makes the next level load rescan its triggers.
    /// </summary>
    private void SwitchToLoading()
    {
        SetVolum(AudioBank.AudioChanel.Menu, _menuVolum);
        SetVolum(AudioBank.AudioChanel.SFX, 0f);
        SetVolum(AudioBank.AudioChanel.Music, 0f);
        SetVolum(AudioBank.AudioChanel.Cutscenes, 0f);

        _useLevelTriggers = false;
        _playerDecalsFinder.Stop();
        StopAllObjAudio(_audioRoot);

        StopAllAudio();
    }

    /// <summary>
    /// Saves the current GameMusic CutOff and Reverb and raises both through ValueModify; the
    /// logging calls read the parameters again before and after.
    /// </summary>
    private void SwitchToPause()
    {
        Log("SwitchToPause IN CutOff: " + GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff"));
        Log("SwitchToPause IN Reverb: " + GetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb"));
        _gameMusicCutOff = GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff");
        _gameMusicReverb = GetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb");
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff", ValueModify(_gameMusicCutOff));
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb", ValueModify(_gameMusicReverb));
        Log("SwitchToPause OUT CutOff: " + GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff"));
        Log("SwitchToPause OUT Reverb: " + GetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb"));
    }

    private float ValueModify (float inVal)
    {
        // Non-positive inputs, including the -1 for a missing trigger, become 0.5; others scale by
        // 1.5, so 0.4 becomes 0.6.
        return inVal <= 0 ? 0.5f :inVal * 1.5f;
    }
    
    /// <summary>
    /// First writes back the values saved by pause or aim and restores the gameplay volumes. Both
    /// parameters are then set to 0, so the final state has CutOff and Reverb at 0.
    /// </summary>
    private void SwitchToGameplay()
    {
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff", _gameMusicCutOff);
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb", _gameMusicReverb);
        
        SetVolum(AudioBank.AudioChanel.Menu, 0f);
        SetVolum(AudioBank.AudioChanel.Music, _musicVolum);
        SetVolum(AudioBank.AudioChanel.SFX, _sfxVolum);
        SetVolum(AudioBank.AudioChanel.Cutscenes, 0f);

        SetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff", 0);
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb", 0);

        _playerDecalsFinder.Start();
    }

    private void SwitchToMenu()
    {
        SetVolum(AudioBank.AudioChanel.Menu, _menuVolum);
        SetVolum(AudioBank.AudioChanel.SFX, 0);
        SetVolum(AudioBank.AudioChanel.Music, 0);
        SetVolum(AudioBank.AudioChanel.Cutscenes, 0);

        _playerDecalsFinder.Stop();
        StopAllObjAudio(_audioRoot);
        // MenuMusic is tracked on the app root, so the next StopAllObjAudio or mode switch that
        // clears the root ends it.
        Play(_audioRoot,AudioBank.AudioSample.MenuMusic);
    }

    private void SwitchToCutscenes()
    {
        SetVolum(AudioBank.AudioChanel.Menu, 0f);
        SetVolum(AudioBank.AudioChanel.SFX, _sfxVolum);
        SetVolum(AudioBank.AudioChanel.Music, 0);
        SetVolum(AudioBank.AudioChanel.Cutscenes, _cutsceneVolum);

        StopAllObjAudio(_audioRoot);
    }

    private void SwitchToAim()
    {
        // The flag lets SwitchFromAim restore the values only after a real ToAim; a second ToAim
        // overwrites the saved values with the already raised ones.
        _isAimMode = true;
        _gameMusicCutOff = GetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff");
        _gameMusicReverb = GetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb");
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff", ValueModify(_gameMusicCutOff));
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb", ValueModify(_gameMusicReverb));
    }

    private bool _isAimMode = false;
    private void SwitchFromAim()
    {
        if(!_isAimMode) return;
        _isAimMode = false;
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "CutOff", _gameMusicCutOff);
        SetTriggerParam(AudioBank.AudioSample.GameMusic, "Reverb", _gameMusicReverb);
    }

    #endregion

    #region GamplayMusic

    /// <summary>
    /// Rescheduling first keeps the loop alive even when the level has no GameMusic trigger.
    /// Whenever the music emitter has stopped, a new track is picked.
    /// </summary>
    private void CheckPlaying()
    {
        Invoke("CheckPlaying", CheckPlayingStep);
        if(!_levelTriggers.ContainsKey(AudioBank.AudioSample.GameMusic)) return;
        if (!_levelTriggers[AudioBank.AudioSample.GameMusic].IsPlaying())
        {
            PlayRandomGameplayTrack();
        }
    }
    
    /// <summary>
    /// Запустить следующий рандомный трек в игре.
    /// </summary>
    public void PlayRandomGameplayTrack()
    {
        // Level indices above 50 are treated as 15, which caps the range of tracks to choose from.
        int lvlId = AppController.instance.levels.GetCurrLevelMeta().index;
        if(lvlId > 50) lvlId = 15;
        
        Log("PlayRandomGameplayTrack LevelId: " + lvlId);

        // Level 1 only alternates between tracks 1 and 2: a current TrackID of 1 gives 2, and
        // anything else gives 1.
        if (lvlId == 1)
        {
            Log("Get TrackID: " + GetTriggerParam(AudioBank.AudioSample.GameMusic, "TrackID"));
            if (GetTriggerParam(AudioBank.AudioSample.GameMusic, "TrackID") == 1)
            {
                SetGameplayTrack(2);
            }
            else
            {
                SetGameplayTrack(1);
            }
        }
        else
        {
            // Random.Range with int bounds excludes the upper bound, so this picks from 1 to
            // lvlId. If the pick equals the current TrackID, a neighbour is used: level 4 picking
            // 3 while 3 plays gives 2, and a pick of 1 while 1 plays gives 2.
            lvlId = UnityEngine.Random.Range(1, lvlId + 1);
            if (lvlId != (int) GetTriggerParam(AudioBank.AudioSample.GameMusic, "TrackID"))
            {
                SetGameplayTrack(lvlId);
            }
            else
            {
                SetGameplayTrack(lvlId <= 1 ? lvlId + 1 : lvlId - 1);
            }
        }
    }

    /// <summary>
    /// Установить конкретный трек из списка
    /// </summary>
    /// <param name="id">ID Трека в списке</param>
    public void SetGameplayTrack(int id)
    {
        // Id 0 means any track: the int Range picks from 1 to 14.
        if (id == 0)
        {
            id = UnityEngine.Random.Range(1, 15);
        }
        Log("SetGameplayTrack NewLevelId: " + id);
        
        ChangeTriggerParam(AudioBank.AudioSample.GameMusic, "TrackID", id);
    }

    /// <summary>
    /// Rescans level audio, restarting the CheckPlaying loop, then starts a random track from 1 to
    /// 14.
    /// </summary>
    public void PlaySoundOnTwitchScreenUi()
    {
        Log("PlaySoundOnTwitchScreenUi");
        InitLevelAudio();
        SetGameplayTrack(0);
    }

    #endregion

    #region Steps

    private void InitStepController()
    {
        Log("InitStepController");
        // Without a StepZones object, PlayStep falls back to the generic footstep event.
        var steps = GameObject.Find("LevelAudioTriggers/StepZones");
        if (steps == null)
        {
            _useLevelStep = false;
            Log("StepZones not inited");
            return;
        }
        _useLevelStep = true;
        _stepAudioController = steps.GetComponent<StepAudioController>();
        _stepAudioController.Init();
    }

    public void PlayStep()
    {
        if (!_useLevelStep)
        {
            RuntimeManager.PlayOneShot(_bank.GetEventBySample(AudioBank.AudioSample.Footsteps));
            return;
        }
        
        // Snow and Sand have their own events; every other surface type uses the generic
        // footsteps.
        var stepType = _stepAudioController.GetCurrStepType();
        AudioBank.AudioSample sample = AudioBank.AudioSample.None;
        switch (stepType)
        {
            case AudioBank.StepType.Snow:
                sample = AudioBank.AudioSample.Footsteps_Snow;
                break;
            case AudioBank.StepType.Sand:
                sample = AudioBank.AudioSample.Footsteps_Sand;
                break;
            default:
                sample = AudioBank.AudioSample.Footsteps;
                break;
        }

        RuntimeManager.PlayOneShot(_bank.GetEventBySample(sample));
    }
    #endregion


    #region Utils

    public void Log(string message)
    {
        // Output is compiled in but only printed while _doDebug is true, which the class never
        // changes.
        if (_doDebug)
        {
            Debug.Log("<color=yellow> [AppControllerAudio]</color>: " + message);
        }
    }
    #endregion

}

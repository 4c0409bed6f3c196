// Stand-in of FMOD Studio for Unity: a silent device keeping event instances (playing or not), parameters and bus volumes.
using System;
using System.Collections.Generic;
using System.Linq;
using FMOD;
using FMOD.Studio;
using UnityEngine;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("tests")] // the tests read the events played

namespace FMOD
{
    public enum RESULT
    {
        OK,
        ERR_INVALID_HANDLE
    }

    public struct VECTOR
    {
        public float x;
        public float y;
        public float z;
    }

    public struct ATTRIBUTES_3D
    {
        public VECTOR position;
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE
    {
        ALLOWFADEOUT,
        IMMEDIATE
    }

    /// <summary>
    /// FMOD's STARTING, SUSTAINING and STOPPING states are missing here.
    /// </summary>
    public enum PLAYBACK_STATE
    {
        PLAYING,
        STOPPED
    }

    // A handle, as in FMOD: copies share the instance.
    public struct EventInstance
    {
        internal sealed class State
        {
            public string path;
            public bool playing;
            public bool released;
            public ATTRIBUTES_3D attributes;
            public Transform attachedTo;
            public readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        internal State state;

        RESULT With(System.Action<State> action)
        {
            if (state == null)
            {
                return RESULT.ERR_INVALID_HANDLE;
            }
            action(state);
            return RESULT.OK;
        }

        public RESULT start() => With(s =>
        {
            s.playing = true;
            FMODUnity.RuntimeManager.instances.Add(s);
        });

        /// <summary>
        /// Stops at once whatever the mode, while FMOD keeps an ALLOWFADEOUT instance playing
        /// through its fade.
        /// </summary>
        public RESULT stop(STOP_MODE mode) => With(s =>
        {
            s.playing = false;
            FMODUnity.RuntimeManager.instances.Remove(s);
        });

        // A released instance is freed once it stops.
        public RESULT release() => With(s => s.released = true);

        public RESULT set3DAttributes(ATTRIBUTES_3D attributes) => With(s => s.attributes = attributes);

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = this.state != null && this.state.playing ? PLAYBACK_STATE.PLAYING : PLAYBACK_STATE.STOPPED;
            return this.state != null ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
        }
    }

    // A handle on a mixer bus; the events under it are those whose path lies in the folder of the same name
    // ("bus:/SFX" holds "event:/SFX/..."; "bus:/" holds all).
    public struct Bus
    {
        internal sealed class State
        {
            public string folder;
            public float volume = 1f;
        }

        internal State state;

        /// <summary>
        /// There is no null check: a default Bus throws NullReferenceException here, where FMOD
        /// returns an invalid-handle error.
        /// </summary>
        public RESULT setVolume(float volume)
        {
            state.volume = volume;
            return RESULT.OK;
        }

        /// <summary>
        /// finalvolume is just the set volume; in FMOD it also reflects parent buses and snapshots.
        /// </summary>
        public RESULT getVolume(out float volume, out float finalvolume)
        {
            volume = state.volume;
            finalvolume = state.volume;
            return RESULT.OK;
        }

        public RESULT stopAllEvents(STOP_MODE stopmode)
        {
            string prefix = "event:/" + state.folder;
            foreach (var e in FMODUnity.RuntimeManager.instances.Where(e => e.path != null && e.path.StartsWith(prefix)).ToList())
            {
                new EventInstance { state = e }.stop(stopmode);
            }
            return RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    public static class RuntimeManager
    {
        internal static readonly List<EventInstance.State> instances = new List<EventInstance.State>();
        static readonly Dictionary<string, Bus.State> buses = new Dictionary<string, Bus.State>();
        static readonly HashSet<string> banks = new HashSet<string>();

        public static bool HasBanksLoaded => banks.Count > 0;

        /// <summary>
        /// Only records the name and ignores loadSamples; unlike FMOD, no bank file is read.
        /// </summary>
        public static void LoadBank(string bankName, bool loadSamples = false)
        {
            banks.Add(bankName);
        }

        /// <summary>
        /// Any path yields a bus, made on first request, whereas FMODUnity's GetBus throws when the
        /// bus does not exist.
        /// </summary>
        public static Bus GetBus(string path)
        {
            if (!buses.TryGetValue(path, out var s))
            {
                buses[path] = s = new Bus.State { folder = path.StartsWith("bus:/") ? path.Substring(5) : path };
            }
            return new Bus { state = s };
        }

        public static EventInstance CreateInstance(string path)
        {
            return new EventInstance { state = new EventInstance.State { path = path } };
        }

        public static void PlayOneShot(string eventName, Vector3 position = new Vector3())
        {
            var instance = CreateInstance(eventName);
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(position));
            instance.start();
            instance.release();
        }

        /// <summary>
        /// Only stores the transform and ignores the rigidbody. FMODUnity also keeps the instance's
        /// 3D position following the object each frame, which nothing does here.
        /// </summary>
        public static void AttachInstanceToGameObject(EventInstance instance, Transform transform, Rigidbody rigidBody)
        {
            if (instance.state != null)
            {
                instance.state.attachedTo = transform;
            }
        }
    }

    public static class RuntimeUtils
    {
        public static ATTRIBUTES_3D To3DAttributes(Vector3 pos)
        {
            return new ATTRIBUTES_3D { position = new VECTOR { x = pos.x, y = pos.y, z = pos.z } };
        }
    }

    [Serializable]
    public class ParamRef
    {
        public string Name;
        public float Value;
    }

    public class StudioEventEmitter : MonoBehaviour
    {
        public string Event = "";
        public ParamRef[] Params = new ParamRef[0];

        EventInstance instance;

        public void Play()
        {
            Stop();
            if (string.IsNullOrEmpty(Event))
            {
                return;
            }
            instance = RuntimeManager.CreateInstance(Event);
            foreach (var p in Params)
            {
                instance.state.parameters[p.Name] = p.Value;
            }
            instance.set3DAttributes(RuntimeUtils.To3DAttributes(transform.position));
            instance.start();
        }

        public void Stop()
        {
            if (instance.state != null)
            {
                instance.stop(STOP_MODE.ALLOWFADEOUT);
                instance.release();
                instance = default;
            }
        }

        public bool IsPlaying()
        {
            return instance.state != null && instance.state.playing;
        }

        public void SetParameter(string name, float value)
        {
            var param = Array.Find(Params, p => p.Name == name);
            if (param == null)
            {
                param = new ParamRef { Name = name };
                Params = Params.Concat(new[] { param }).ToArray();
            }
            param.Value = value;
            if (instance.state != null)
            {
                instance.state.parameters[name] = value;
            }
        }
    }
}

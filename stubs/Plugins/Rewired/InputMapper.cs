// Stand-in of Rewired.InputMapper (binds the next element pressed, fed by ReInput.Feed.PressElement) and of InputManager_Base.
using System;
using System.Collections.Generic;
using Rewired.Platforms;
using Rewired.Utils.Interfaces;
using UnityEngine;

namespace Rewired
{
    public sealed class InputMapper
    {
        internal static readonly List<InputMapper> running = new List<InputMapper>();

        Context context;

        public Options options { get; } = new Options();

        public event Action<InputMappedEventData> InputMappedEvent;

        public bool Start(Context context)
        {
            if (context == null || context.controllerMap == null)
            {
                return false;
            }
            this.context = context;
            if (!running.Contains(this))
            {
                running.Add(this);
            }
            return true;
        }

        public void Stop()
        {
            running.Remove(this);
            context = null;
        }

        public void RemoveAllEventListeners()
        {
            InputMappedEvent = null;
        }

        // Replaces the binding being remapped (or adds one) with the pressed element, then reports it.
        internal void Map(string elementIdentifierName)
        {
            var c = context;
            Stop();
            c.controllerMap.elementMaps.Remove(c.actionElementMapToReplace);
            var e = new ActionElementMap
            {
                actionId = c.actionId,
                elementIdentifierName = elementIdentifierName,
                axisContribution = c.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive,
                axisRange = c.actionRange
            };
            c.controllerMap.elementMaps.Add(e);
            InputMappedEvent?.Invoke(new InputMappedEventData { actionElementMap = e });
        }

        public sealed class Options
        {
            /// <summary>
            /// Nothing in this stub reads the timeout, so a started mapper waits until Map or Stop
            /// however long that takes, while Rewired stops listening once that many seconds pass
            /// without input.
            /// </summary>
            public float timeout;
            public bool ignoreMouseXAxis;
            public bool ignoreMouseYAxis;
        }

        public sealed class Context
        {
            public int actionId;
            public AxisRange actionRange;
            public ControllerMap controllerMap;
            public ActionElementMap actionElementMapToReplace;
        }

        public sealed class InputMappedEventData
        {
            public ActionElementMap actionElementMap;
        }
    }

    public abstract class InputManager_Base : MonoBehaviour
    {
        protected EditorPlatform editorPlatform;
        protected Platform platform;
        protected WebplayerPlatform webplayerPlatform;
        protected bool isEditor;
        public bool dontDestroyOnLoad = true;
        static InputManager_Base s_Current;

        // One input manager lives across scenes (the inspector's "Don't Destroy On Load"); a later copy removes itself.
        protected virtual void Awake()
        {
            if (s_Current != null && s_Current != this)
            {
                Destroy(gameObject);
                return;
            }
            s_Current = this;
            if (dontDestroyOnLoad)
            {
                DontDestroyOnLoad(gameObject);
            }
            DetectPlatform();
            CheckRecompile();
            GetExternalTools();
        }

        protected abstract void DetectPlatform();

        protected abstract void CheckRecompile();

        protected abstract IExternalTools GetExternalTools();
    }
}

namespace Rewired.Platforms
{
    public enum EditorPlatform
    {
        None
    }

    public enum Platform
    {
        Unknown,
        Windows
    }

    public enum WebplayerPlatform
    {
        None
    }
}

namespace Rewired.Utils.Interfaces
{
    public interface IExternalTools
    {
    }
}

namespace Rewired.Utils
{
    public class ExternalTools : Interfaces.IExternalTools
    {
    }
}

namespace Rewired.Config
{
    public class ConfigPlaceholder
    {
    }
}

namespace Rewired.Data
{
    public class DataPlaceholder
    {
    }
}

namespace Rewired.Interfaces
{
    public class InterfacesPlaceholder
    {
    }
}

namespace Rewired.ControllerExtensions
{
    public class ControllerExtensionsPlaceholder
    {
    }
}

namespace Rewired.Utils.Platforms.Windows
{
    public class WindowsPlaceholder
    {
    }
}

/*
 * Draws a frames-per-second label in the top-left corner. GUIScript's FixedUpdate advances a
 * shared elapsed-time counter by one fixed step per physics tick. OnGUI calls XGUI.xLabelFPS(3),
 * which, each time at least 3 seconds have built up, divides the frames rendered since the last
 * sample by that time. It stores the result and resets the timer; the label shows 0 until the
 * first sample.
 */
using UnityEngine;
using Pathfinding;

namespace Ui
{
    public class GUIScript : MonoBehaviour
    {

        public void OnGUI()
        {
            XGUI.xLabelFPS(3);
        }
        public void FixedUpdate()
        {
            XGUIAbstract.timePassed++;
        }

    }

    public abstract class XGUIAbstract
    {
        protected static float framesPerSecond
        {
            get;
            set;
        }

        protected static int framesPassed
        {
            get;
            set;
        }

        protected static float fixedDeltaTime
        {
            get
            {
                // Cached on first read, so later changes to Time.fixedDeltaTime are not picked up.
                if (!_fixedDeltaTime.HasValue)
                {
                    _fixedDeltaTime = Time.fixedDeltaTime;
                }
                return _fixedDeltaTime.Value;
            }
        }

        public static float timePassed
        {
            get
            {
                return _timePassed;
            }
            set
            {
                // The assigned value is ignored except for zero: any nonzero value adds one fixed
                // step, so timePassed++ adds about 0.02 s, not 1, when fixedDeltaTime is 0.02.
                _timePassed = ((value != 0f) ? (_timePassed + fixedDeltaTime) : 0f);
            }
        }


        private static float? _fixedDeltaTime;

        private static float _timePassed;
    }
    public class XGUI : XGUIAbstract
    {
        private XGUI()
        {
        }

        public static void xLabelFPS()
        {
            xLabelFPS(1);
        }

        public static void xLabelFPS(float interval)
        {
            _interval = interval;


            string output = calculateFPS();


            GUI.Label(new Rect(0, 0, 100, 50), output);
        }

        protected static string calculateFPS()
        {
            if (timePassed >= _interval)
            {
                // Example: 180 frames over 3.0 s of fixed time gives 60.
                float fps = (Time.frameCount - XGUIAbstract.framesPassed) / XGUIAbstract.timePassed;
                XGUIAbstract.framesPassed = Time.frameCount;
                XGUIAbstract.framesPerSecond = fps;
                XGUIAbstract.timePassed = 0f;
            }
            // Prints the float with its full precision; there is no rounding.
            return framesPerSecond.ToString();
        }

        private static float _interval;
    }
}

/*
 * Only logs a message and succeeds immediately; OnExecute reads none of the declared fields.
 */
using NodeCanvas.Framework;
using ParadoxNotion;
using ParadoxNotion.Design;
using UnityEngine;
using PigeonCoopToolkit.AllTheTags.Internal;
using same;
using EventDispatcher;
using Achievements;

namespace NodeCanvas.Tasks.Actions
{
	[Name("Get Suspect")]
	[Category("PartyHard2/Selector")]
	public class GetSuspect : ActionTask
    {
        public BBParameter<CharacterBase> body;

        public string intoVar;

        private Actor actor;
        private CharacterBase suspect;

        public float noticeDelay = 1f;
        private float noticeIncrement;

        /// <summary>
        /// The ratio of noticeIncrement to noticeDelay, clamped to 0..1; with noticeDelay 1 and
        /// noticeIncrement 0.25, it reads 0.25.
        /// </summary>
        private float noticeProgress { get { return Mathf.Clamp01(noticeIncrement / noticeDelay); } }

        protected override void OnExecute()
        {
            Debug.Log("remove me");
            EndAction(true);
        }
    }
}

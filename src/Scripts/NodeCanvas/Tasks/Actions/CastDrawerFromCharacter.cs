/*
 * Repeatedly lays line and puddle decals of a chosen liquid from a drawer, in one of two modes.
 * Without useTime it spills every frame until the agent's health reads exactly zero; with useTime
 * it spills once per second for Time ticks. Either coroutine then stops the line decal and ends
 * the task.
 */
using System.Collections;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{

	[Category("PartyHard2")]
	[Name("Cast Drawer From Character")]
	public class CastDrawerFromCharacter : ActionTask
	{

    /// <summary>
    /// Number of one-second spill ticks used when useTime is set; for example, 60 gives about a
    /// minute of spilling.
    /// </summary>
    public int Time = 60;

		public Actor actor;

		public BBParameter<Drawer> drawerSpill;
		public DecalFXObj.DecalE liquidType;

		private float _cashedStampSize;

		public bool useTime;
		private int _time;
		
		private Coroutine cor;

		protected override void OnExecute()
		{
			actor = EpisodeControllerCharacters.GetActor(agent.gameObject);
			// Copies Time so that each run counts down from the full value.
			_time = Time;
			StartSpillGas ();
		}


		private void StartSpillGas()
		{
			if (cor != null)
			{
				StopCoroutine(cor);
			}
			if (!useTime)
			{
				cor = StartCoroutine(SpillProcess ());
			}
			else
			{
				cor = StartCoroutine(SpillProcessTime());
			}
		}


		private IEnumerator SpillProcess()
		{
			while (actor.health.currentHealth != 0)
			{
				yield return new WaitForEndOfFrame ();
				SpillAction();
			}

			drawerSpill.value.StopLineDecal ();
			EndAction();
		}


		private IEnumerator SpillProcessTime()
		{
			while (_time > 0 )
			{
				yield return new WaitForSeconds (1);
				SpillAction();
				_time--;
			}
			 
			drawerSpill.value.StopLineDecal ();
			EndAction();
		}


		protected override void OnStop()
		{
			base.OnStop();
			StopCoroutine(cor);
		}

		private void SpillAction()
		{
			drawerSpill.value.BeginLineDecal(liquidType);
			drawerSpill.value.AddPuddleDecal(liquidType);
		}
	}
}

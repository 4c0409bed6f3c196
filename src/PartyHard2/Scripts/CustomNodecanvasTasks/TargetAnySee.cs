/*
 * A condition that reports, every CheckInterval seconds, whether the agent's character is seen by
 * another character's ActorSensor or shares a line of sight with the first player. OnInit caches
 * the agent's CharacterBase and ActorSensor, plus the ActorSensor of each character listed at that
 * moment. Characters added later are not in that list.
 */
using System.Collections.Generic;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using PigeonCoopToolkit.AllTheTags.Internal;
using UnityEngine;

[Name("If Character Any See")]
[Category("PartyHard2")]
public class TargetAnySee : ConditionTask<GraphOwner>
{
    CharacterBase character;
    public bool CheckOnlyPlayer = false;
    public float CheckInterval;
    private float iCounter;
    ActorSensor actorSen;
    private List<ActorSensor> actorSensorList = new List<ActorSensor>();
    public string IgnoreTAG = string.Empty;

    protected override string OnInit()
    {
        // The counter starts full, so the first real test happens only after CheckInterval has
        // elapsed.
        iCounter = CheckInterval;
        character = agent.gameObject.GetComponent<CharacterBase>();
        actorSen = agent.gameObject.GetComponent<ActorSensor>();

        foreach(var npc in EpisodeController.instance.characters.GetAllCharacters())
        {
            actorSensorList.Add(npc.GetComponent<ActorSensor>());
        }

        return null;
    }
    bool IsSee()
    {
        if(!CheckOnlyPlayer)
        {
            for(var i = 0; i < actorSensorList.Count; i++)
            {
                // Null sensors, characters tagged IgnoreTAG and the agent itself are skipped.
                if (actorSensorList[i] != null && !actorSensorList[i].gameObject.HasTag(IgnoreTAG) && actorSensorList[i].gameObject != this.agent.gameObject && actorSensorList[i].CanSeeCharacter(character))
                    return true;
            }
        }
        

        // This player test runs even when CheckOnlyPlayer is set. It passes if the agent sees the
        // player or the player's sensor sees the agent.
        if(actorSen.CanSeeCharacter(EpisodeController.instance.characters.GetPlayerCharacter(0)) || EpisodeController.instance.characters.GetPlayerCharacter(0).sensor.CanSeeCharacter(character))
            return true;


        return false;
    }
    protected override bool OnCheck()
    {
        // With CheckInterval 0.5, each check subtracts deltaTime and returns false. Once the
        // counter drops below zero, IsSee runs once and the counter resets to 0.5.
        if (iCounter < 0)
        {
            iCounter = CheckInterval;
            return IsSee();
        }
        else
        {
            iCounter -= Time.deltaTime;
            return false;
        }
    }
}

/*
 * Maps chat role names to FSM asset paths under Resources and loads the FSM for a given role.
 */
using System.Collections.Generic;
using System.Linq;
using NodeCanvas.StateMachines;
using UnityEngine;

public static class TwitchBehaviorsConfiguration
{
    private static readonly Dictionary<string, string> TwitchRoles = new Dictionary<string, string>()
    {
        //Roles action from twitch chat
        {"SECURITY" , "AI/TwitchFsms/TwitchSecurityBehavior"},
        {"MEDIC" , "AI/TwitchFsms/TwitchMedicBehavior"},
        {"SPECOPS" , "AI/TwitchFsms/TwitchSpecOpsBehavior"},
        {"BIKER" , "AI/TwitchFsms/TwitchBikerBehavior"},
        {"BEAR" , "AI/TwitchFsms/TwitchBearBehavior"},
        {"CHEMIST" , "AI/TwitchFsms/TwitchChemistBehavior"},
        {"PUNK" , "AI/TwitchFsms/TwitchPunkBehavior"},
        {"ZOMBIE" , "AI/TwitchFsms/TwitchZombieBehavior"},
        {"STRIPGIRL" , "AI/TwitchFsms/TwitchStripGirlBehavior"},
        {"SEXYGIRL" , "AI/TwitchFsms/TwitchSexyGirlBehavior"},
        {"DJ" , "AI/TwitchFsms/TwitchDjBehavior"},
        {"THUG" , "AI/TwitchFsms/TwitchThugBehavior"},
    };

    public static FSM GetTwitchRoleFsm(string role)
    {
        // Upper-casing lets any casing of a listed key match, so "medic" loads
        // "AI/TwitchFsms/TwitchMedicBehavior"; a role not in the table throws
        // KeyNotFoundException, a null role throws NullReferenceException, and Resources.Load
        // returns null when no asset exists at the path.
        role = role.ToUpper();
        return Resources.Load<FSM>(TwitchRoles[role]);
    }
}

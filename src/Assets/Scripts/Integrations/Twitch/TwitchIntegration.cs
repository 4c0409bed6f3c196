/*
 * Turns chat commands of the form "role node" into character actions by starting the first
 * available TwitchSlaveController with that role at the named location group. Scene characters are
 * found and each given a random starting group on the first command. The node group component is
 * looked up by tag once and then cached. The update, enable and disable hooks do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class TwitchIntegration: IntegrationBase
{
    public TwitchIntegration()
    {
    }

    public enum TwitchCharacterRole { SECURITY, MEDIC, SPECOPS, BIKER, BEAR, CHEMIST, PUNK, ZOMBIE,STRIPGIRL,SEXYGIRL,DJ,THUG}

    private TwitchLocationNodeGroup nodes;

    private List<TwitchSlaveController> characters;


    public static TwitchIntegration instance
    {
        // Looked up from the app's integration registry on every access rather than stored here.
        get { return AppController.instance.integrations.GetIntegration<TwitchIntegration>(IntegrationId.TWITCH); }
    }

    public void EnterCommand(string command)
    {
        char[] splitedChar = new char[] { ' ' };
        // Splitting on single spaces means "medic lobby" gives role MEDIC and node LOBBY, extra
        // words are ignored, and "medic  lobby" with two spaces gives an empty node string.
        string[] splitedCommand = command.ToUpper().Split(splitedChar);
        if (splitedCommand.Length < 2) return;
        string role = splitedCommand[0];
        string node = splitedCommand[1];
        ActivateRole(role, node);
    }

    private void InitTwitchCharacters()
    {
        characters = UnityEngine.Object.FindObjectsOfType<TwitchSlaveController>().ToList();
        if(characters.Any()) characters.ForEach(c => c.InitRole(GetLocationGroup(null)));
    }

    private void ActivateRole(string role, string node)
    {
        // The scene is searched once; if it held no characters then, the empty list is kept and
        // later commands return at the next check without searching again.
        if (characters == null) InitTwitchCharacters();
        if (!characters.Any()) return;
        // The role names match the keys in TwitchBehaviorsConfiguration; characters already busy
        // (not available) are skipped, and if none match nothing happens.
        TwitchSlaveController ch = characters.FirstOrDefault(c => (string.Equals(c.role.ToString().ToUpper(), role.ToUpper(), StringComparison.Ordinal)) && c.available);
        if (ch != null)  ch.StartRole(GetLocationGroup(node));
    }

    private LocationNodeGroup GetLocationGroup(string node = null)
    {
        // Needs an object tagged "TwitchNodes" carrying a TwitchLocationNodeGroup; it is found on
        // first use and reused afterwards.
        if (nodes == null) nodes = GameObject.FindGameObjectWithTag("TwitchNodes").GetComponent<TwitchLocationNodeGroup>();
        if (node == null) return nodes.GetRandomTwitchNodeGroup();
        else return nodes.GetTwitchLocationNodeGroup(node);
    }

    protected override void OnUpdate()
    {
    }

    protected override void OnEnable()
    {
    }

    protected override void OnDisable()
    {
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using Rewired;
using UnityEngine;

// Keeps the players' keyboard bindings in PlayerPrefs: a string per player and map category of "actionId:pole:key" entries.
// It sits on the "InputController" object beside Rewired's input manager.
public class SaveKeyboardMappingPlayerPrefs : MonoBehaviour
{
    private const string KEY_PREFIX = "KeyboardMap";

    // Puts the saved keys back into the keyboard maps every player holds (the default maps, loaded before).
    public void Load()
    {
        foreach (Player player in ReInput.players.Players)
        {
            foreach (ControllerMap map in GetKeyboardMaps(player))
            {
                string key = GetPrefsKey(player.id, map.categoryId);
                if (PlayerPrefs.HasKey(key))
                {
                    LoadMap(map, PlayerPrefs.GetString(key));
                }
            }
        }
    }

    public void SavePlayerData(int playerId)
    {
        Player player = ReInput.players.GetPlayer(playerId);
        foreach (ControllerMap map in GetKeyboardMaps(player))
        {
            IEnumerable<string> entries = GetElementMaps(map).Select(a => a.actionId + ":" + (int)a.axisContribution + ":" + a.keyCode);
            PlayerPrefs.SetString(GetPrefsKey(playerId, map.categoryId), string.Join(";", entries.ToArray()));
        }
        PlayerPrefs.Save();
        Debug.Log("SaveKeyboardMappingPlayerPrefs saved player=" + playerId);
    }

    public static IEnumerable<ControllerMap> GetKeyboardMaps(Player player)
    {
        return player.controllers.maps.GetAllMaps().Where(m => m.controllerType == ControllerType.Keyboard);
    }

    public static IEnumerable<ActionElementMap> GetElementMaps(ControllerMap map)
    {
        return ReInput.mapping.Actions.SelectMany(a => map.ElementMapsWithAction(a.id));
    }

    // The n-th saved key of an action and pole goes to the n-th element map of that action and pole.
    private void LoadMap(ControllerMap map, string data)
    {
        var done = new HashSet<ActionElementMap>();
        foreach (string entry in data.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string[] parts = entry.Split(':');
            int actionId;
            int pole;
            KeyCode keyCode;
            if (parts.Length != 3 || !int.TryParse(parts[0], out actionId) || !int.TryParse(parts[1], out pole)
                || !Enum.TryParse(parts[2], out keyCode) || keyCode == KeyCode.None)
            {
                continue;
            }
            ActionElementMap element = map.ElementMapsWithAction(actionId).FirstOrDefault(a => (int)a.axisContribution == pole && !done.Contains(a));
            if (element != null)
            {
                done.Add(element);
                map.ReplaceElementMap(element.id, actionId, element.axisContribution, keyCode);
            }
        }
    }

    private static string GetPrefsKey(int playerId, int categoryId)
    {
        return KEY_PREFIX + "_player" + playerId + "_category" + categoryId;
    }
}

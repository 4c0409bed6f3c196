using System;
using UnityEngine;

/// <summary>
/// Listens for a cheat code typed on the keyboard; the code opens every level of the current save slot.
/// </summary>
public class CheatCodeListener : MonoBehaviour
{
    public string openAllLevelsCode = "OPENLEVELS";

    private string typed = string.Empty;

    private void Update()
    {
        for (var key = KeyCode.A; key <= KeyCode.Z; key++)
        {
            if (!Input.GetKeyDown(key))
                continue;

            typed += key.ToString();
            if (typed.Length > openAllLevelsCode.Length)
                typed = typed.Substring(typed.Length - openAllLevelsCode.Length);

            if (typed.Equals(openAllLevelsCode, StringComparison.Ordinal))
            {
                typed = string.Empty;
                Debug.Log("Cheat: all levels open");
                AppController.instance.levels.CheatOpenAllLevels();
            }
        }
    }
}

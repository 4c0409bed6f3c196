/*
 * Blocks boarding until the player carries a GPS tracker. Every second it repeats a hint while any
 * watched trigger is occupied, then checks the inventory. Once a tracker is found it says a second
 * phrase, disables all listed colliders and stops its loop, so this happens only once.
 */
using Interactables.Items;
using Interactables.Items.Base;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PigeonCoopToolkit.AllTheTags.Internal;
using UI;
using UnityEngine;

public class SubwayBlockEnterTrain : MonoBehaviour
{
    public List<TriggerController> triggerCollider;
    public List<BoxCollider> allCollider;
    public string context;
    public string findedGPS;

    private Ui.DynamicLocalizedString contextDLString;
    private Ui.DynamicLocalizedString findedGPSDLString;

    private PlayerCharacter player;
    void Awake()
    {
        StartCoroutine(SayPhrase());
        // Keys are trimmed before lookup in the FSM localisation category.
        contextDLString = new Ui.DynamicLocalizedString(context.Trim(), Ui.LocalizationStrings.Category_FSM);
        findedGPSDLString = new Ui.DynamicLocalizedString(findedGPS.Trim(), Ui.LocalizationStrings.Category_FSM);

    }

    private void Update()
    {
        if(player == null)
            player = EpisodeController.instance.characters.GetPlayerCharacter();
    }

    IEnumerator SayPhrase()
    {
        while (true)
        {
            // The one-second wait comes before any use of player, giving Update frames to fill it
            // in.
            yield return new WaitForSeconds(1f);

            foreach (var item in triggerCollider)
            {
                // At most one phrase is said per tick, however many triggers are entered.
                if (item.isTriggerEnter)
                {
                    player.hud.Say(contextDLString.Value);
                    break;
                }
            }
            CheckFindGps();
        }
    }

    private void CheckFindGps()
    {
        List<Item> items = player.inventory.items.ToList();
       // The item is matched by its full runtime type name, so only that exact class counts and
       // subclasses do not.
       var gpsTracker = (items.Find(e => e != null && e.GetType().ToString() == "Interactables.Items.ItemGPSTracker"));
        if (gpsTracker != null)
        {
            player.hud.Say(findedGPSDLString.Value);
            foreach (var item in allCollider)
            {
                item.enabled = false;
            }
            // Stops the SayPhrase loop that called this method, so the check does not repeat.
            StopAllCoroutines();
        }
    }
}

/*
 * Turns a set of child BoxColliders on while the player has no parent transform and off while it
 * has one. Update works out the wanted state every frame, and isBlocked records the last state
 * applied, so the colliders are touched only when that state changes.
 */
using Assets.Scripts.Characters.PlayerCharacter;
using UnityEngine;
using Interactables.Base;

public class SubwayTunelBlocker : MonoBehaviour
{

    PlayerCharacterBase player;

    BoxCollider[] colliders;

    bool needBlock;
    bool isBlocked;

    private void Awake()
    {
        colliders = new BoxCollider[4];
        // Picks up every BoxCollider on this object and its children, and every one of them is
        // toggled together.
        colliders = GetComponentsInChildren<BoxCollider>();

        needBlock = true;
    }

    void Start()
    {

    }

    void Update()
    {


        if (player == null)
        {
            player = EpisodeController.instance.characters.GetPlayerCharacter(0);
        }

        // A null player also counts as not needing a block. Since isBlocked starts false, the
        // colliders keep their scene state until a player without a parent is found.
        if (player != null && player.transform.parent == null)
        {
            needBlock = true;
        }
        else
        {
            needBlock = false;
        }


        if (needBlock && isBlocked == false)
        {
            UpdateColiders(true);
            isBlocked = true;
        }
        else if (needBlock == false && isBlocked == true)
        {
            UpdateColiders(false);
            isBlocked = false;
        }

    }

    void UpdateColiders(bool val)
    {
        foreach (BoxCollider bc in colliders)
        {
            bc.enabled = val;
        }
    }
}

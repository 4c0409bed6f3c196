/*
 * Traps the first player character on a hook shortly after the scene starts, if it is the Darius
 * type, and releases it when any UseSkillMessage is published. Update counts frames down to the
 * capture. GetPlayerOn attaches and freezes the player and subscribes for the release.
 * GetPlayerOff restores control, swaps the before and after visuals and marks the trap used. Once
 * the trap is used, GetInteractions offers nothing.
 */
using UnityEngine;
using Interactables.Base;
using Interactables.Base.Interactions;
using System.Collections.Generic;
using Ui;

public class CachPlayerTrapInteractable : MonoBehaviour, InteractionSource {
    public GameObject hukForPlayer;
    public GameObject befor;
    public GameObject after;
    public string takeFreeContextHelp;
    protected InteractableObject io;
    protected bool isUsed = false;
    float counter = 5f;
    public Collider col;

    private DynamicLocalizedString takeFreeContextHelpDLString;
    bool played = false;

    private PlayerCharacter playerCharacter;
    bool isHostage;



    private void Start()
    {
        takeFreeContextHelpDLString = new DynamicLocalizedString(takeFreeContextHelp,
            LocalizationStrings.Category_Interactable);
        col = GetComponent<BoxCollider>();
        after.SetActive(false);
        befor.SetActive(true);
    }

    void Update()
    {
        // counter starts at 5 and drops by 1 per frame, not per second. Frames one to five take it
        // to 0, and the sixth Update triggers the capture once.
        if (!played && counter <= 0)
        {

            played = true;
            GetPlayerOn();
        }
        else if(!played)
        {
            counter--;
        }
    }

    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        if (isUsed)
            return new List<Interaction>();

        var actions = new List<Interaction>();
        actions.Add(new GenericInteraction(takeFreeContextHelpDLString.Value,
            InteractionType.USE_SKILL,
            io, DoNothing,
            6));

        return actions;
    }



    public void GetPlayerOn()
    {
        playerCharacter = EpisodeController.instance.characters.GetPlayerCharacter(0);

        // For any other character type the trap removes itself. GetPlayerOff does nothing here
        // because isHostage is still false.
        if (playerCharacter.CharacterType != EpisodeController.CharacterTypeE.Darius)
        {
            GetPlayerOff();
            Destroy(gameObject);
            return;
        }

        EpisodeController.instance.cameras.currentCamera.StartZoom(5f, false);
        playerCharacter.GetComponent<Collider>().enabled = false;
        playerCharacter.GetComponent<Rigidbody>().isKinematic = false;
        isHostage = true;
        playerCharacter.animations.isCached = true;

        playerCharacter.transform.parent = hukForPlayer.transform;
        playerCharacter.transform.localPosition = Vector3.zero;


        playerCharacter.movement.Pause();
        playerCharacter.input.UpdateState();

        // Any skill use in the episode frees the player. Later messages are ignored by the
        // isHostage check in GetPlayerOff.
        Messenger.episode.Subscribe<UseSkillMessage>(message => {
            GetPlayerOff();
        });
    }

   public virtual void DoNothing(GameObject activator = null, Interaction interaction = null)
    {

    }

    public virtual void GetPlayerOff(GameObject activator = null, Interaction interaction = null)
    {
        if (isHostage)
        {
            col.isTrigger = true;
            EpisodeController.instance.cameras.currentCamera.UnZoom();

            //make is used visible
            isUsed = true;
            after.SetActive(true);
            befor.SetActive(false);

            isHostage = false;
            playerCharacter.animations.isCached = false;


            playerCharacter.GetComponent<Collider>().enabled = true;
            playerCharacter.GetComponent<Rigidbody>().isKinematic = true;

            // The offset is set while the player is still parented, so it is relative to the hook.
            // Clearing the parent afterwards keeps that world position.
            playerCharacter.transform.localPosition = new Vector3(2, 1, 0);
            playerCharacter.transform.parent = null;
            playerCharacter.transform.eulerAngles = new Vector3(0,20,0);


            playerCharacter.movement.Resume();
            playerCharacter.input.UpdateState();

            
        }
    }
}

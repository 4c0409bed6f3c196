/*
 * Runs a dispenser that hands out an item, tied to Molotov use and objective progress. It starts
 * locked with both pointers hidden and listens for UseItemMessage. CheckDropMolotov runs when a
 * Molotov is used and when CompleteObjectives or CompleteCurrObjective is called. Once
 * curQuantityObjectives equals quantityDependsObjecives and the current objective is not complete,
 * it unlocks and bobs the pointer if the molotov count is zero, and shows the crate pointer once.
 * Taking an item blocks further use until 20 seconds after the next Molotov use. Completing the
 * current objective disarms the dispenser.
 */
using Interactables.Base;
using Interactables.Base.Interactions;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Ui;
using Ui.Ingame;

public class ItemAutomatInteractable : MonoBehaviour, InteractionSource
{
    InteractableObject io;

    public string takeItemContextHelp;
    GameObject activeItemPrefab;
    public Sprite pointerIcon;

    DynamicLocalizedString takeItemContextHelpDLString;

    public List<GameObject> itemPrefabs;
    public GameObject dropPosition;

    bool isUsed;

    TinyMessenger.TinyMessageSubscriptionToken token;

    /// <summary>
    /// True from a drop until 20 seconds after the next Molotov use. While it is set, no
    /// interaction is offered and the pointer loop stops.
    /// </summary>
    bool giveItem;

    public GameObject pointer;
    public GameObject pointerCrate;

    /// <summary>
    /// Compared with ==, so the unlock conditions hold only while the counter equals this value.
    /// For example, with 3 they hold after the third CompleteObjectives call but not after a
    /// fourth.
    /// </summary>
    public int quantityDependsObjecives;
    private int curQuantityObjectives;

    bool isObjectiveComplete;

    bool startTween;
    bool stopTween;

    void Awake()
    {
        io = GetComponent<InteractableObject>();
        takeItemContextHelpDLString = new DynamicLocalizedString(takeItemContextHelp, LocalizationStrings.Category_Interactable);

        // Starts locked; only CheckDropMolotov clears isUsed.
        isUsed = true;
        pointer.SetActive(false);
        pointerCrate.SetActive(false);

        Start();
    }

    void Start()
    {
        token = Messenger.episode.Subscribe<UseItemMessage>(GiveMolotov);
    }

    void GiveMolotov(UseItemMessage obj)
    {
        // Matched by exact item name; any other item is ignored.
        if (obj.goItem.ItemName != "Molotov")
            return;

        CheckDropMolotov();
        if (giveItem)
            StartCoroutine(CheckNeedItem());
    }

    public void CompleteObjectives()
    {
        curQuantityObjectives++;
        CheckDropMolotov();
    }

    public void CompleteCurrObjective()
    {
        isObjectiveComplete = true;
        CheckDropMolotov();
    }

    void CheckDropMolotov()
    {
        // Unlocking also needs the episode's interactables to report a count of zero for
        // "molotov".
        if (curQuantityObjectives == quantityDependsObjecives && !isObjectiveComplete && CheckMolotovCount() == 0)
        {
            isUsed = false;
            TweenPointer();
        }

        // startTween ensures the crate pointer is added to the UI only once.
        if (curQuantityObjectives == quantityDependsObjecives && !isObjectiveComplete && !startTween)
        {
            TweenPointerCrate();

        }

        // isObjectiveComplete is only ever set to true, so every later check disarms the dispenser
        // again.
        if (isObjectiveComplete)
            DisarmIo();
    }

    /// <summary>
    /// Loops by calling itself when each down-and-up cycle between world heights 6 and 7 completes.
    /// giveItem is checked only at the start of a cycle.
    /// </summary>
    void TweenPointer()
    {
        if (giveItem)
            return;

        pointer.SetActive(true);

        pointer.transform.DOMoveY(6, 0.5f).SetEase(Ease.InCubic).OnComplete(() =>
        {
            pointer.transform.DOMoveY(7, 0.5f).SetEase(Ease.OutCubic).OnComplete(TweenPointer);
        });
    }

    void TweenPointerCrate()
    {
        if (stopTween)
            return;

        startTween = true;

        pointerCrate.SetActive(true);
        PointerUi pointerInstance = IngameUi.instance.AddPointer(pointerCrate.transform, pointerIcon);
    }

    int CheckMolotovCount()
    {
        return EpisodeController.instance.interactables.GetObjectCount("molotov");
    }

    public IEnumerable<Interaction> GetInteractions(CharacterBase user)
    {
        // No interaction is offered while an item is out, while the dispenser is locked, or when
        // there are no prefabs.
        if (giveItem || isUsed == true || itemPrefabs.Count == 0)
            return new List<Interaction>();

        var res = new List<Interaction>();
        res.Add(new GenericInteraction(
            takeItemContextHelpDLString.Value,
            InteractionType.USE,
            io,
            DropItemCallback,
            6 // Bonus priority to prevent picking up involuntary other interactables
        ));

        return res;
    }

    void GetActiveItemPrefab()
    {
        if (itemPrefabs.Count > 0)
            activeItemPrefab = itemPrefabs[Random.Range(0, itemPrefabs.Count)];
    }

    void DropItemCallback(GameObject activator, Interaction interaction)
    {
        GetActiveItemPrefab();

        var prefab = GameObject.Instantiate(activeItemPrefab);
        prefab.transform.position = dropPosition == null ? transform.position : dropPosition.transform.position;
        prefab.transform.rotation = Quaternion.identity;

        InteractableObject prefabIo = prefab.GetComponent<InteractableObject>();
        Rigidbody rg = prefab.GetComponent<Rigidbody>();
        // The dropped prefab must carry a Rigidbody, which is made non-kinematic.
        rg.isKinematic = false;

        EpisodeController.instance.interactables.RegisterInteractabe(prefabIo);

        isUsed = true;
        giveItem = true;

        pointer.SetActive(false);
    }

    IEnumerator<WaitForSeconds> CheckNeedItem()
    {
        // After 20 seconds giveItem clears and the unlock conditions are checked again, which can
        // reopen the dispenser if the molotov count is zero.
        yield return new WaitForSeconds(20);
        giveItem = false;
        CheckDropMolotov();
    }

    void DisarmIo()
    {
        // Stops TweenPointerCrate from adding the crate pointer again later.
        stopTween = true;

        var comps = GetComponentsInChildren<ItemHighlight>();
        foreach (var comp in comps)
        {
            comp.Disable();
        }
        io.DestroyHud();

        pointer.SetActive(false);
        pointerCrate.SetActive(false);
    }
}

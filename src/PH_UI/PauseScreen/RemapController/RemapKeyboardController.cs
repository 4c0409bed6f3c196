/*
 * LoadValues resets the keyboard maps to their defaults, applies the saved keys, builds the field
 * list and draws each field's key on its button. Remap rewrites one binding in player 0's keyboard
 * map, then refreshes UsedKeyCodes and the controller prompts. OnButtonChange and ResetPosition
 * keep the selected button in view by moving the scroll wrapper.
 */
using System.Collections.Generic;
using System.Linq;
using Rewired;
using Ui;
using Ui.UiController;
using UnityEngine;
using UnityEngine.UI;

// Keyboard part of the controls options: the n-th RemapButtonClick below it shows and remaps the key of the n-th field
// of player 0's default actions (an axis has a positive and a negative field). A key that is already bound is refused.
public class RemapKeyboardController : MonoBehaviour
{
    public static string OPTIONS_WARNING_KEY_IN_USE = "Options/WarningKeyInUse";

    // Every key bound in player 0's keyboard maps.
    public static HashSet<KeyCode> UsedKeyCodes = new HashSet<KeyCode>();

    [HideInInspector]
    public SaveKeyboardMappingPlayerPrefs saveKeyboardMappingPlayerPrefs;
    [HideInInspector]
    public bool waitForKey = false;

    public RectTransform scrollViewRectTrans;
    public RectTransform scrollWrapper;
    public Scrollbar scrollKeyboard;
    public float scrollStep = 65f;

    private const int PLAYER_ID = 0;

    private readonly List<Field> fields = new List<Field>();
    private RemapButtonClick[] buttons = new RemapButtonClick[0];
    private GameObject prevButton;
    private Vector3 defScrollWrapperPos;

    private void Awake()
    {
        FindSaveKeyboardMapping();
        if (scrollWrapper != null)
        {
            defScrollWrapperPos = scrollWrapper.transform.position;
        }
    }

    // Reloads the default keyboard maps and the saved keys over them, then lays the fields on the buttons.
    public void LoadValues()
    {
        FindSaveKeyboardMapping();
        // Players 0 and 1 both get their default keyboard maps back before
        // saveKeyboardMappingPlayerPrefs.Load runs.
        for (int i = 0; i < 2; i++)
        {
            ReInput.players.GetPlayer(i).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        }
        saveKeyboardMappingPlayerPrefs.Load();

        fields.Clear();
        // Only category 0 actions, ordered by id, so the field order is fixed. An axis action at
        // field n puts its positive side at n and its negative side at n+1.
        foreach (InputAction action in ReInput.mapping.Actions.Where(a => a.categoryId == 0).OrderBy(a => a.id))
        {
            fields.Add(new Field { action = action, range = AxisRange.Positive });
            if (action.type == InputActionType.Axis)
            {
                fields.Add(new Field { action = action, range = AxisRange.Negative });
            }
        }
        // Includes inactive buttons, so a hidden row still keeps its field index.
        buttons = GetComponentsInChildren<RemapButtonClick>(true);
        RedrawButtons();
    }

    public void OnShow()
    {
        RedrawButtons();
        ResetPosition();
    }

    public void OnHide()
    {
        waitForKey = false;
    }

    // Binds the field that holds oldKey to newKey; the button has already refused keys in use.
    public void Remap(KeyCode oldKey, KeyCode newKey)
    {
        ControllerMap map = GetKeyboardMap();
        // Looks up the binding by key rather than by field, taking the first element bound to
        // oldKey.
        ActionElementMap element = map == null ? null : SaveKeyboardMappingPlayerPrefs.GetElementMaps(map).FirstOrDefault(a => a.keyCode == oldKey);
        if (element == null)
        {
            Debug.LogWarning("Remap: no binding of key " + oldKey);
            return;
        }
        // Keeps the element's id, action and axis contribution and changes only the key.
        map.ReplaceElementMap(element.id, element.actionId, element.axisContribution, newKey);
        Debug.Log("Remap action=" + element.actionId + " " + oldKey + " -> " + newKey);
        // After this, UsedKeyCodes holds newKey and drops oldKey unless another binding still uses
        // it.
        UpdateUsedKeyCodes();
        AppController.instance.input.UpdateControllerPromptInfo(PLAYER_ID);
    }

    public void ResetToDefault()
    {
        Debug.Log("ResetToDefault keyboard");
        // Unlike LoadValues, this resets only player 0 and does not reapply the saved keys.
        ReInput.players.GetPlayer(PLAYER_ID).controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
        RedrawButtons();
        ResetPosition();
        AppController.instance.input.UpdateControllerPromptInfo(PLAYER_ID);
    }

    public void ShowKeyInUseWarning()
    {
        // With a null action, the warning's yes button only closes the overlay.
        WarningScreenUi.instance.ShowWarningAndAssignAction(null, LocalizationStrings.Get(OPTIONS_WARNING_KEY_IN_USE));
        UiController.instance.ShowOverlayScreen(WarningScreenUi.instance.identifier);
    }

    // Scrolls the list a step towards a newly selected button that lies outside the scroll view.
    public void OnButtonChange(GameObject btn, bool isVisible)
    {
        // The first selection after ResetPosition, a visible button or a missing wrapper only
        // records the button.
        if (prevButton == null || isVisible || scrollWrapper == null)
        {
            prevButton = btn;
            return;
        }
        float y = btn.transform.position.y;
        float prevY = prevButton.transform.position.y;
        if (y != prevY)
        {
            // Selecting a lower button moves the wrapper up by scrollStep, and selecting a higher
            // one moves it down. With a step of 65, a button below the previous one raises the
            // list by 65 units.
            scrollWrapper.transform.position += new Vector3(0f, y < prevY ? scrollStep : -scrollStep, 0f);
        }
        prevButton = btn;
    }

    private void RedrawButtons()
    {
        ControllerMap map = GetKeyboardMap();
        // Stops at the shorter of the two lists; extra buttons keep what they showed before.
        for (int i = 0; i < buttons.Length && i < fields.Count; i++)
        {
            // ShowInField picks the element for the field's positive or negative side. A field
            // with no binding shows KeyCode.None.
            ActionElementMap element = map == null ? null : map.ElementMapsWithAction(fields[i].action.id).FirstOrDefault(a => a.ShowInField(fields[i].range));
            buttons[i].Init(element == null ? KeyCode.None : element.keyCode);
        }
        UpdateUsedKeyCodes();
    }

    private void UpdateUsedKeyCodes()
    {
        UsedKeyCodes.Clear();
        foreach (ControllerMap map in SaveKeyboardMappingPlayerPrefs.GetKeyboardMaps(ReInput.players.GetPlayer(PLAYER_ID)))
        {
            // KeyCode.None marks an empty binding, so it never counts as a used key.
            UsedKeyCodes.UnionWith(SaveKeyboardMappingPlayerPrefs.GetElementMaps(map).Select(a => a.keyCode).Where(k => k != KeyCode.None));
        }
    }

    private void ResetPosition()
    {
        prevButton = null;
        if (scrollWrapper != null)
        {
            scrollWrapper.transform.position = defScrollWrapperPos;
        }
        if (scrollKeyboard != null)
        {
            scrollKeyboard.value = 1f;
        }
    }

    private ControllerMap GetKeyboardMap()
    {
        // Keyboard 0, category 0, layout 0: the only keyboard map read and remapped here.
        return ReInput.players.GetPlayer(PLAYER_ID).controllers.maps.GetMap(ControllerType.Keyboard, 0, 0, 0);
    }

    private void FindSaveKeyboardMapping()
    {
        if (saveKeyboardMappingPlayerPrefs == null)
        {
            // Looked up by object name once and then cached in the field.
            saveKeyboardMappingPlayerPrefs = GameObject.Find("InputController").GetComponent<SaveKeyboardMappingPlayerPrefs>();
        }
    }

    private class Field
    {
        public InputAction action;
        public AxisRange range;
    }
}

/*
 * Drives a pause-screen remapping panel for Rewired input. LoadValues loads the default maps,
 * applies saved preferences over them and caches each player's keyboard, mouse and joystick maps.
 * It then builds one Row per action direction, tying that action to the same-index button in the
 * keyboard, mouse and gamepad containers. RedrawUI gives every button an icon for the element
 * currently bound and sets its click to start the InputMapper; a completed mapping redraws the UI
 * and saves player data. A controller connecting or disconnecting refreshes the gamepad map, and
 * OnButtonChange, called by buttons on selection, scrolls the list in fixed steps.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using Rewired;
using Assets.Scripts.Platform;
using Ui;
using Ui.UiController;
using Assets.Scripts.Audio;
        
public class PHSimpleRemapController : MonoBehaviour {

    /// <summary>
    /// Set in Awake from the "InputController" object; LoadValues uses it to apply saved bindings
    /// and OnInputMapped to persist them.
    /// </summary>
    [HideInInspector]
    public SaveKeyboardMappingPlayerPrefs saveKeyboardMappingPlayerPrefs;
    [HideInInspector]
    public bool waitForKey = false;

    public GameObject keyboardButtonContainer;
    public GameObject mouseButtonContainer;
    public GameObject gamepadButtonContainer;

    public Selectable defaultSelectedButtonKeyboard;
    public Selectable defaultSelectedButtonGamepad;

    public RectTransform scrollViewRectTrans = null;    
    public RectTransform scrollWrapper;
    
    public Scrollbar scrollKeyboard;

    /// <summary>
    /// Last button that caused a scroll step in OnButtonChange, used to tell whether the selection
    /// moved up or down.
    /// </summary>
    private GameObject prevButton;
    private GameObject currSelectedButton;
    /// <summary>
    /// Only x is kept from the scroll wrapper's starting position; y and z are zero, so
    /// ResetPosition snaps the list to y = 0.
    /// </summary>
    private Vector3 defScrollWrapperPos;

    private Button[] keyboardButtonList;
    private Button[] mouseButtonList;
    private Button[] gamepadButtonList;

    /// <summary>
    /// Index into the two-element map arrays; it stays 0 here, so redraw, save and remap all target
    /// the first player.
    /// </summary>
    private int PlayerId = 0;

    private Player[] players { get; set;}
    private ControllerMap[] keyboardControllerMap { get; set; }
    private ControllerMap[] mouseControllerMap { get; set; }
    private ControllerMap[] gamepadControllerMap { get; set; }

    private InputMapper inputMapper = new InputMapper();
    
    /// <summary>
    /// One entry per remappable direction, in button order; a row's list index is also its button
    /// index.
    /// </summary>
    private List<Row> rows = new List<Row>();    


    private void Awake() {        
        saveKeyboardMappingPlayerPrefs = GameObject.Find("InputController").GetComponent<SaveKeyboardMappingPlayerPrefs>();
        if (saveKeyboardMappingPlayerPrefs == null) Debug.LogError("SaveKeyboardMappingPlayerPrefs not found");
        defScrollWrapperPos = new Vector3(scrollWrapper.transform.position.x, 0f, 0f);
        StartCoroutine(SetSelectedObjectCor());
    }

    public void OnShow() {
        Debug.Log("OnShow");

        RedrawUI();
        ResetPosition();

    }

    public void OnHide() {
        
    }

    /// <summary>
    /// Rows stay empty, and RedrawUI does nothing, until this runs. Defaults are loaded before Load
    /// so saved bindings override them, and maps are fetched after both so the cache holds the
    /// merged result.
    /// </summary>
    public void LoadValues() {
        players = new Player[2];
        keyboardControllerMap = new ControllerMap[2];
        mouseControllerMap = new ControllerMap[2];
        gamepadControllerMap = new ControllerMap[2];
        
        LoadDefaultMaps();
        saveKeyboardMappingPlayerPrefs.Load();
        UpdateControllerMapLists();

        InitializeUI();
    }

    private void LoadDefaultMaps() {
        Debug.Log("LoadDefaultMaps");
        // For each of the two players, keyboard and mouse defaults are loaded, plus joystick
        // defaults once per assigned joystick; a player with no joystick gets none loaded.
        for (int i = 0; i < players.Length; i++) {
            players[i] = ReInput.players.GetPlayer(i);
            Debug.Log("LoadDefaultMaps player=" + players[i].id + " load keyboard");
            players[i].controllers.maps.LoadDefaultMaps(ControllerType.Keyboard);
            players[i].controllers.maps.LoadDefaultMaps(ControllerType.Mouse);
            foreach(Joystick j in players[i].controllers.Joysticks) {
                players[i].controllers.maps.LoadDefaultMaps(ControllerType.Joystick);
            }
        }
    }

    private void UpdateControllerMapLists() {
        for(int i = 0; i < players.Length; i++) {
            // Fetches the category 0, layout 0 maps; a null result makes RedrawUIInternal hide
            // that column's buttons.
            keyboardControllerMap[i] = players[i].controllers.maps.GetMap(ControllerType.Keyboard, 0, 0, 0);
            mouseControllerMap[i] = players[i].controllers.maps.GetMap(ControllerType.Mouse, 0, 0, 0);
            UpdateGamepadControllerMap(i);
        }
    }

    IEnumerator SetSelectedObjectCor() {
        // Yields one frame, then clears selection. A keyboard or no last-active controller selects
        // the keyboard default, a joystick selects the gamepad default, and any other type, such
        // as a mouse, leaves nothing selected.
        yield return null;
        EventSystem.current.SetSelectedGameObject(null);
        Controller activeController = ReInput.players.GetPlayer(0).controllers.GetLastActiveController();
        if(activeController == null || activeController.type == ControllerType.Keyboard) {
            EventSystem.current.SetSelectedGameObject(defaultSelectedButtonKeyboard.gameObject);
        } else {
            if(activeController != null && activeController.type == ControllerType.Joystick) {
                EventSystem.current.SetSelectedGameObject(defaultSelectedButtonGamepad.gameObject);
            }
        }
    }

    private void UpdateGamepadControllerMap(int playerId) {
        gamepadControllerMap[playerId] = GetGamePadControllerMap(playerId);
    }

    private ControllerMap GetGamePadControllerMap(int playerId) {
        Player player = players[playerId];

        // Joystick id 0 is used when the player's first joystick is absent or disconnected.
        int joystickId = 0;

        for (int i = 0; i < player.controllers.joystickCount;i++ ) {
            if(player.controllers.Joysticks[i].isConnected) {
                joystickId = player.controllers.Joysticks[i].id;
            }
            // The break runs after the first pass whether or not that joystick is connected, so
            // only Joysticks[0] is checked.
            break;
        }
        
        return player.controllers.maps.GetMap(ControllerType.Joystick, joystickId, 0, 0);                
    }

    void OnEnable() {
        // When Rewired is not ready, nothing is subscribed and the button arrays stay unset.
        if (!ReInput.isReady) return;

        // Setup the input mapper object

        inputMapper.options.timeout = 5f; // set default timeout
        inputMapper.options.ignoreMouseXAxis = true; // don't allow mouse X axis to be mapped
        inputMapper.options.ignoreMouseYAxis = true; // don't allow mouse Y axis to be mapped

        // Setup the input mapper events
        ReInput.ControllerConnectedEvent += OnControllerChanged;
        ReInput.ControllerDisconnectedEvent += OnControllerChanged;
        inputMapper.InputMappedEvent += OnInputMapped;

        // Buttons are collected in hierarchy order, and that order decides which action each
        // button shows.
        keyboardButtonList = keyboardButtonContainer.GetComponentsInChildren<Button>();
        mouseButtonList = mouseButtonContainer.GetComponentsInChildren<Button>();
        gamepadButtonList = gamepadButtonContainer.GetComponentsInChildren<Button>();
        
        InitRemapButtonClick(keyboardButtonList, ControllerType.Keyboard);
        InitRemapButtonClick(mouseButtonList, ControllerType.Mouse);
        InitRemapButtonClick(gamepadButtonList, ControllerType.Joystick);
    }

    /// <summary>
    /// Passes the column's controller type to each child RemapButtonClick; buttons without one are
    /// skipped.
    /// </summary>
    void InitRemapButtonClick(Button[] array, ControllerType t) {
        foreach (Button btn in array) {
            RemapButtonClick rbc = btn.gameObject.GetComponent<RemapButtonClick>();
            if (rbc != null) {
                rbc.Init(t);
            }
        }
    }

    void OnDisable() {
        // Stop cancels a capture in progress; RemoveAllEventListeners also drops OnInputMapped,
        // which OnEnable adds back.
        inputMapper.Stop();
        inputMapper.RemoveAllEventListeners();
        ReInput.ControllerConnectedEvent -= OnControllerChanged;
        ReInput.ControllerDisconnectedEvent -= OnControllerChanged;
    }
    
    void InitializeUI() {
        int i = 0;

        // Only category 0 actions are listed, sorted by id, so rows follow action ids.
        IEnumerable<InputAction> actions =
                    from a in ReInput.mapping.Actions
                    orderby a.id
                    where a.categoryId == 0
                    select a;

        // This pass only logs the actions; no rows are built here.
        foreach (InputAction act in actions) {
            if(act.categoryId > 0) {
                continue;
            }
            Debug.Log("tmpaction id="+ act.id + " catid"+ act.categoryId+ " name"+ act.descriptiveName);
        }

        // An axis takes two consecutive indices (positive, then negative) and a button takes one.
        // Example: Button id 0, Axis id 1, Button id 2 get indices 0; 1 and 2; 3. A missing
        // direction name falls back to the action name plus " +" or " -".
        foreach (InputAction action in actions) {
            if (action.categoryId > 0)  {                
                continue;
            }            
            if (action.type == InputActionType.Axis) {
                
                CreateUIRow(action, AxisRange.Positive, String.IsNullOrEmpty(action.positiveDescriptiveName) ? action.descriptiveName + " +" : action.positiveDescriptiveName, i);
                i++;
                CreateUIRow(action, AxisRange.Negative, String.IsNullOrEmpty(action.negativeDescriptiveName) ? action.descriptiveName + " -" : action.negativeDescriptiveName, i);
            } else if (action.type == InputActionType.Button) {
                CreateUIRow(action, AxisRange.Positive, action.descriptiveName, i);
            }
            i++;
        }
        RedrawUI();
    }

    void CreateUIRow(InputAction action, AxisRange actionRange, string label, int buttonIndex) {
        Debug.Log("CreateUIRow "+buttonIndex +" "+ action.descriptiveName);
        // Actions past the keyboard button count get no row. The mouse and gamepad lists use the
        // same index, so each needs at least as many buttons as the keyboard list.
        if (buttonIndex >= keyboardButtonList.Length) {
            return;
        }
        rows.Add(new Row {
            action = action,
            actionRange = actionRange,
            keyboardButton = keyboardButtonList[buttonIndex],
            keyboardButtonText = keyboardButtonList[buttonIndex].GetComponentInChildren<Text>(),
            mouseButton = mouseButtonList[buttonIndex],
            mouseButtonText = mouseButtonList[buttonIndex].GetComponentInChildren<Text>(),
            gamepadButton = gamepadButtonList[buttonIndex],
            gamepadButtonText = gamepadButtonList[buttonIndex].GetComponentInChildren<Text>(),
        });
    }

    void OnInputFieldClicked(int index, int actionElementMapToReplaceId, ControllerMap _controllerMap, Image image) {
        Debug.Log("OnInputFieldClicked");
        if (index < 0 || index >= rows.Count) return;

        waitForKey = true;

        ControllerMap controllerMap = _controllerMap;
       
        // Shows the "none" prompt image while the mapper waits for input.
        image.sprite = UiController.instance.dynamicPropmtImageCache.GetNoneImage();
        
        // The element map to replace is looked up by the id captured at the last redraw; that id
        // is -1 when the field had no binding.
        inputMapper.Start(
            new InputMapper.Context {
                actionId = rows[index].action.id,
                controllerMap = controllerMap,
                actionRange = rows[index].actionRange,
                actionElementMapToReplace = controllerMap.GetElementMap(actionElementMapToReplaceId),
            }
        );
    }

    void OnInputMapped(InputMapper.InputMappedEventData data) {
        RedrawUI();
        waitForKey = false;
        // After each successful mapping, only PlayerId's data is saved.
        saveKeyboardMappingPlayerPrefs.SavePlayerData(PlayerId);
    }

    void OnControllerChanged(ControllerStatusChangedEventArgs args) {
        // Only player 0's gamepad map is refreshed before redrawing.
        UpdateGamepadControllerMap(0);
        RedrawUI();
    }
    
    private void RedrawUI() {
        for (int i = 0; i < rows.Count; ++i) {
            Row row = rows[i];
            InputAction action = rows[i].action;
            RedrawUIInternal(keyboardControllerMap[PlayerId], row.keyboardButtonText, row.keyboardButton, row, action, i);
            RedrawUIInternal(mouseControllerMap[PlayerId], row.mouseButtonText, row.mouseButton, row, action, i);
            RedrawUIInternal(gamepadControllerMap[PlayerId], row.gamepadButtonText, row.gamepadButton, row, action, i);
        }
    }

    void RedrawUIInternal(ControllerMap map, Text text, Button btn, Row row, InputAction action, int i) {
        
        // "-" is the label when nothing in this map is bound to the row's action and direction.
        string label = string.Empty;
        label = "-";
        int id = -1;
        // A null map hides the button, so a missing controller leaves its column empty.
        btn.gameObject.SetActive(map != null);
        if (map == null) {
            return;
        }
        
        // Only the first element map shown for this direction is used.
        foreach (ActionElementMap aem in map.ElementMapsWithAction(action.id)) {
            if (aem.ShowInField(row.actionRange)) {
                label = aem.elementIdentifierName;
                id = aem.id;
                break;
            }
        }
        text.text = label;
        // The text is hidden; the binding is shown as an icon instead.
        text.gameObject.SetActive(false);

        Debug.Log("map.controller=" + map.controller + "name=" + map.controller.name+" controllertype="+ map.controllerType);

        // The icon path combines the controller's prompt type with the processed element name.
        string iconPath = "Ui/KeyPrompts/"+DynamicPromptImage.GetControllerPromptType(map.controller) + "/" + DynamicPromptImage.ProcessUnavailableNames(label);
        Debug.Log("iconpath"+ iconPath);

        Image img = btn.GetComponent<Image>();

        img.sprite = UiController.instance.dynamicPropmtImageCache.GetSpriteByPath(iconPath);

        img.SetNativeSize();

        // The fixed scale is applied after SetNativeSize, so every icon is drawn at 1.5 times its
        // sprite size.
        btn.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        
        // Each redraw adds a listener, so without clearing first, one click would start several
        // captures.
        btn.onClick.RemoveAllListeners();
        // The copy makes the lambda keep this row's index; id, map and img are captured as they
        // stand at this redraw.
        int indexK = i;
        btn.onClick.AddListener(() => { 
            OnInputFieldClicked(indexK, id, map, img);
        });
    }

    /// <summary>
    /// Reloads defaults without applying saved preferences, then refreshes the maps and the UI;
    /// SavePlayerData is not called here.
    /// </summary>
    public void ResetToDefault() {
        Debug.Log("ResetToDefault controlls");
        LoadDefaultMaps();
        UpdateControllerMapLists();
        RedrawUI();
        AppController.instance.input.UpdateControllerPromptInfo(InputType.Keyboard);
        scrollKeyboard.value = 1f;
    }

    public void OnButtonChange(GameObject btn, bool isVisible) {
        // The first call only records a reference button.
        if (prevButton == null) {
            prevButton = btn;
            return;
        }
        // A visible selection neither scrolls nor updates prevButton.
        if (isVisible) {
            return;
        }
        Vector3 pos = btn.transform.position;
        // Moving to a lower off-screen button raises the wrapper by 65 units and a higher one
        // lowers it by 65; an equal y does nothing.
        if (pos.y < prevButton.transform.position.y) {
            scrollWrapper.transform.position = scrollWrapper.transform.position + new Vector3(0f, 65f, 0f);
            prevButton = btn;
        } else if (pos.y > prevButton.transform.position.y) {
            scrollWrapper.transform.position = scrollWrapper.transform.position + new Vector3(0f, -65f, 0f);
            prevButton = btn;
        }
    }

    public void ResetPosition() {
        scrollWrapper.transform.position = defScrollWrapperPos;
        StartCoroutine(SetSelectedObjectCor());
        scrollKeyboard.value = 1f;
    }

    /// <summary>
    /// Binds one action direction to its button and text in each of the three columns.
    /// </summary>
    class Row {
        public InputAction action;
        public AxisRange actionRange;
        public Button keyboardButton;
        public Text keyboardButtonText;
        public Button mouseButton;
        public Text mouseButtonText;
        public Button gamepadButton;
        public Text gamepadButtonText;
    }
}

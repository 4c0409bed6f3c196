/*
 * Handles one keyboard remap button. Init(KeyCode) stores the button, its label and its current
 * key, and enables Update. Each frame, Update recolors the action name when selection enters or
 * leaves the button and asks RemapKeyboardController whether to scroll. After ButtonClick, it
 * waits for a key press, which cancels, is rejected as in use, or remaps the old key to the new
 * one.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Ui;
using Assets.Scripts.Audio;

public class RemapButtonClick : MonoBehaviour {

    public Text actionName;

    private Button btn;


    private Text label;
    private bool waitForNewKey = false;
    private KeyCode keyCode;
    private RemapKeyboardController remapKeyboardController;
    private bool buttonHighlighted = false;
    private RectTransform rect;
    private bool init = false;

    private string pressNewKey = "Press new key";

    private DynamicLocalizedString pressNewKeyDLString = null;

    private void Awake() {
        if (remapKeyboardController == null) {
            remapKeyboardController = GetComponentInParent<RemapKeyboardController>();
        }
        rect = GetComponent<RectTransform>();
        pressNewKeyDLString = new DynamicLocalizedString(pressNewKey, LocalizationStrings.Category_KEYBOARD);

    }

    public void ButtonClick() {
        AppController.instance.audio.PlayOneShot(AudioBank.AudioSample.Click);
        Debug.Log("ButtonClick");
        SetLabel(pressNewKeyDLString.Value);
        waitForNewKey = true;
        // Sets the controller's flag as well, so it knows a capture is running.
        remapKeyboardController.waitForKey = true;
    }

    void Update() {
        // Nothing runs until Init(KeyCode) is called; Init(ControllerType) leaves init false.
        if (!init) {
            return;
        }
        if (actionName != null) {
            if (EventSystem.current.currentSelectedGameObject != btn.gameObject) {
                actionName.color = btn.colors.normalColor;
                buttonHighlighted = false;
            }
            if (EventSystem.current.currentSelectedGameObject == btn.gameObject) {
                // Only the frame in which selection arrives sends the scroll check, so a held
                // selection does not scroll again.
                if(buttonHighlighted == false) {
                    actionName.color = btn.colors.highlightedColor;
                    remapKeyboardController.OnButtonChange(gameObject, CheckIfVisibleInScrollView());
                    buttonHighlighted = true;
                }
            }
        }
            
        if (waitForNewKey) {
            // A Return press does not end the wait. Every KeyCode down this frame is handled, so
            // two keys pressed together are both processed, in enum order.
            if (Input.anyKeyDown && !Input.GetKeyDown(KeyCode.Return)) {
                waitForNewKey = false;
                remapKeyboardController.waitForKey = false;
                foreach (KeyCode kcode in System.Enum.GetValues(typeof(KeyCode))) {
                    
                    if (Input.GetKeyDown(kcode)) {
                        HandleKeyCode(kcode);
                    }
                }
            }        
        }
    }

    private void HandleKeyCode(KeyCode kcode) {
        if (kcode == KeyCode.Escape) { 
            Debug.Log("esc is pressed");
            // Escape cancels the capture and restores the previous key's label.
            SetLabel(keyCode.ToString());
        } else {
            if (RemapKeyboardController.UsedKeyCodes.Contains(kcode)) {
                Debug.Log("presed key is in use");
                // A key that is already in use keeps the old label and shows a warning.
                SetLabel(keyCode.ToString());
                remapKeyboardController.ShowKeyInUseWarning();
            }
            else {
                HandleRemapKey(kcode);
                SetLabel(kcode.ToString());
            }
        }
    }

    public void SetLabel(string l) {        
        label.text = l;
    }

    public void Init(KeyCode k) {
        remapKeyboardController = GetComponentInParent<RemapKeyboardController>();
        btn = GetComponent<Button>();
        label = btn.GetComponentInChildren<Text>();
        keyCode = k;
        // The label shows the localized name of the key.
        SetLabel(LocalizationStrings.Get(keyCode.ToString(), LocalizationStrings.Category_KEYBOARD));
        init = true;
    }

    public void Init(Rewired.ControllerType t) {
    }

    public void ResetToDefault() {
        remapKeyboardController.ResetToDefault();
    }

    private void HandleRemapKey(KeyCode kcode) {
        // Remaps from the stored key before replacing it, so the next remap starts from the new
        // key.
        remapKeyboardController.Remap(keyCode, kcode);
        keyCode = kcode;
    }

    private bool CheckIfVisibleInScrollView() {
        // Tests whether the button's position lies within the remap scroll view's rect in screen
        // space, with no camera given.
        bool visible = RectTransformUtility.RectangleContainsScreenPoint(Ui.Options.OptionsNewUi.instance.remapKeyboardController.scrollViewRectTrans, rect.position);
        Debug.Log("btn " + gameObject.name + " " + visible);
        return visible;
    }
}

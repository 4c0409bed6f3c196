/*
 * ShowWarningAndAssignAction stores an action and a text. Yes hides the overlay through
 * UiController and then runs the stored action, while no and back only clear it. Other code
 * reaches the instance through the GameObject name that Awake sets.
 */
using System;
using Ui.Base;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Overlay asking the player to confirm an action: yes runs the assigned action, no or back only hides the overlay.
/// </summary>
public class WarningScreenUi : BaseUi
{
    private static WarningScreenUi _instance;

    public static WarningScreenUi instance
    {
        get
        {
            // Depends on Awake having renamed the object; GameObject.Find sees only active
            // objects.
            if (_instance == null)
                _instance = GameObject.Find("WarningScreenUi").GetComponent<WarningScreenUi>();
            return _instance;
        }
    }

    public Text warningText;
    public Button yesButton;
    public Button noButton;

    private Action assignedAction;

    public override void Awake()
    {
        base.Awake();
        gameObject.name = "WarningScreenUi";

        if (yesButton != null)
            yesButton.onClick.AddListener(OnYesPressed);
        if (noButton != null)
            noButton.onClick.AddListener(OnNoPressed);
    }

    public void ShowWarningAndAssignAction(Action action, string text)
    {
        assignedAction = action;
        if (warningText != null)
            warningText.text = text;
    }

    public void OnYesPressed()
    {
        // The action is taken and cleared before the overlay hides, so it runs once even if it
        // reopens this warning with a new action.
        var action = assignedAction;
        assignedAction = null;
        Ui.UiController.UiController.instance.HideOverlayScreen();
        if (action != null)
            action.Invoke();
    }

    public void OnNoPressed()
    {
        assignedAction = null;
        Ui.UiController.UiController.instance.HideOverlayScreen();
    }

    public override void OnBackPressed()
    {
        OnNoPressed();
    }
}

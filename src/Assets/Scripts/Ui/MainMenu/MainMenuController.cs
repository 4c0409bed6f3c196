using Ui.LevelSelect;
using Ui.MainMenu;
using UnityEngine;

/// <summary>
/// Drives the street menu scene: the street camera moves between the logo, the main menu, the room (level select) and the options side.
/// </summary>
public class MainMenuController : MonoBehaviour
{
    private static MainMenuController _instance;

    public static MainMenuController instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType<MainMenuController>();
            return _instance;
        }
    }

    public static bool exists
    {
        get { return instance != null; }
    }

    public LevelSlider levelSlider;
    public StreetCameraController streetCameraController;

    private void Awake()
    {
        _instance = this;
        Time.timeScale = 1f; // a level left from its pause menu has stopped time; the street runs
    }

    private void Start()
    {
        if (AppController.instance.scenes.IsThisStartupScene())
            streetCameraController.SetDefaultCameraPosition();
        else
            streetCameraController.SetCameraTopPosition();
        StartMenuMusic();
    }

    public void ShowMainMenu()
    {
        Ui.UiController.UiController.instance.GoToScreen(MainMenuUi.instance.identifier);
    }

    public void StartMenuMusic()
    {
        AppController.instance.audio.SwitchAudioMode(AppControllerAudio.AudioMode.Menu);
    }

    public void ShowLevelSelectScenery()
    {
        levelSlider.sceneryRoot.gameObject.SetActive(true);
    }

    public void HideLevelSelectScenery()
    {
        levelSlider.sceneryRoot.gameObject.SetActive(false);
    }

    public void StreenCameraGoInRoom()
    {
        streetCameraController.CameraGoInRoom();
    }

    public void StreenCameraGoOutRoom()
    {
        streetCameraController.CameraGoOutRoom();
    }

    public void StreenCameraGoLeft()
    {
        streetCameraController.CameraGoLeft();
    }

    public void StreenCameraGoRight()
    {
        streetCameraController.CameraGoRight();
    }

    public void OnBackPressed()
    {
        MainMenuUi.instance.ExitApplication();
    }
}

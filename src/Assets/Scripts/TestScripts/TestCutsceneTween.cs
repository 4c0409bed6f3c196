/*
 * Runs a credits sequence that slides this object forward and shows one credit text after each
 * slide. Awake lays out the CreditsSceneId children in id order and initialises them. Update
 * starts a slide on the first frame, and after that whenever the timer passes delay. Each slide
 * hides the current text. When the slide completes, the next text is shown. Once enough texts have
 * been hidden, or a menu or back button is pressed, the main menu is loaded.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using Ui;
using UnityEngine;

public class TestCutsceneTween : MonoBehaviour
{
    public GameObject Canvas;
    Ui.CreditsUiFollowWorldTransform[] creditsTextList;
    List<CreditsSceneId> creditsGOList;
    /// <summary>
    /// Starts at -1 so that HideCurrentCredit does nothing before the first text appears.
    /// </summary>
    int currentShownCredit = -1;
    int shownCount;
    float timer;
    bool initial;
    float delay = 2.5f;
    float xPos = -10f;
    /// <summary>
    /// Children are spaced along world z: element i sits at z = yStart - i * yDelta, so element 2
    /// is at -65 - 160 = -225.
    /// </summary>
    float yStart = -65f;
    float yDelta = 80f;
    Rewired.Player player;
    bool exiting;

    private void Awake()
    {
        Canvas = GameObject.Find("Canvas");
        creditsTextList = Canvas.GetComponentsInChildren<CreditsUiFollowWorldTransform>();
        creditsGOList = GetComponentsInChildren<CreditsSceneId>().OrderBy(a => a.id).ToList();
        PositionElements();

        player = Rewired.ReInput.players.GetPlayer(0);

        Ui.Technical.TechnicalUi.instance.Hide();

        creditsGOList.ForEach(a => a.Init());
    }

    void Start()
    {
    }

    void Update()
    {
        CheckExit();
        timer += Time.deltaTime;

        if (!initial)
        {
            initial = true;
            StartTween();
            return;
        }

        if (timer >= delay)
        {
            StartTween();
        }
    }

    private void CheckExit()
    {
        // exiting stops LoadMainMenu from being requested again on later frames.
        if (exiting) return;

        if (player.GetButtonDown("UIMenu") || player.GetButtonDown("UIGoBack"))
        {
            AppController.instance.scenes.LoadMainMenu();
            exiting = true;
        }

        // shownCount grows with each hide, so the exit comes one hide after the count of credit
        // objects.
        if (shownCount > creditsGOList.Count)
        {
            AppController.instance.scenes.LoadMainMenu();
            exiting = true;
        }
    }

    void StartTween()
    {
        Debug.Log("StartTween");
        HideCurrentCredit();
        // The timer is reset both at the start and at the end of the slide. The 1.5 second slide
        // stays under the 2.5 second delay, and each new slide starts 2.5 seconds after the last
        // one finished.
        timer = 0;
        // The 80 unit step equals yDelta, so each slide moves one element's spacing.
        DG.Tweening.ShortcutExtensions.DOMoveZ(transform, transform.position.z + 80, 1.5f, false).SetEase(DG.Tweening.Ease.OutQuad).OnComplete(() =>
        {
            timer = 0;
            OnTweenComplete();
        });
    }

    void OnTweenComplete()
    {
        currentShownCredit++;
        ShowCurrentCredit();
    }

    void ShowCurrentCredit()
    {
        // The index is clamped to the text list, so once the last text is reached, later slides
        // show that last text again.
        currentShownCredit = Mathf.Clamp(currentShownCredit, 0, creditsTextList.Length - 1);
        creditsTextList[currentShownCredit].ShowText();
    }

    void HideCurrentCredit()
    {
        if (currentShownCredit >= 0)
        {
            creditsTextList[currentShownCredit].HideText();
            shownCount++;
        }
    }

    void PositionElements()
    {
        for (int i = 0; i < creditsGOList.Count; i++)
        {
            if (i == 0)
            {
                creditsGOList[i].transform.position = new Vector3(xPos, 0, yStart);
            }
            else
            {
                creditsGOList[i].transform.position = new Vector3(xPos, 0, yStart - i * yDelta);
            }

        }
    }
}

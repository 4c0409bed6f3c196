/*
 * Wraps a LightFX controller in a process-wide singleton that initializes the lighting device,
 * records which named animation is running and plays color sequences on one light position. Init
 * must run first: it sets isInit from the device check and finds the main menu Slider that
 * ShowAllLights uses as a progress bar. PlayKillLight only records Kill as the current animation
 * when CanPlayLight allows it, and ResetCurrentLight sets it back to No. Every light change is an
 * LFX_Light or LFX_Reset call followed by LFX_Update.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using AlienFXManagedWrapper;
using UnityEngine;
using UnityEngine.UI;

public class AlienFXLightsController
{
    /// <summary>
    /// Created by a static initializer when the class is first used, so Instance never returns
    /// null.
    /// </summary>
    private static AlienFXLightsController instance = new AlienFXLightsController();

    public static AlienFXLightsController Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Named animation colors kept in this class; the public COLOR_ values below are static but not
    /// readonly, so other code can read or reassign them.
    /// </summary>
    private static uint KILL_COLOR_1 = 0xFF_ED_1F_18;

    private static uint DANCE_COLOR_1 = 0xFF_FE_87_77;
    private static uint DANCE_COLOR_2 = 0xFF_FF_EF_83;
    private static uint DANCE_COLOR_3 = 0xFF_D6_81_C3;
    private static uint DANCE_COLOR_4 = 0xFF_00_F8_FF;

    private static uint POLICE_COLOR_1 = 0xFF_00_65_FF;
    private static uint POLICE_COLOR_2 = 0xFF_ED_1F_18;

    private static uint WIN_COLOR_1 = 0xFF_00_EF_A3;
    private static uint WIN_COLOR_2 = 0xFF_00_8A_55;
    private static uint WIN_COLOR_3 = 0xFF_00_EF_A3;
    private static uint WIN_COLOR_4 = 0xFF_00_8A_55;
    private static uint WIN_COLOR_5 = 0xFF_00_EF_A3;
    private static uint WIN_COLOR_6 = 0xFF_00_8A_55;
    private static uint WIN_COLOR_7 = 0xFF_00_D8_FF;

    private static uint DEAD_COLOR_1 = 0xFF_C0_4F_4B;

    public static uint COLOR_CYAN = 0xFF_00_D8_D8;

    public static uint COLOR_GREEN_0 = 0xFF_00_D8_90;
    public static uint COLOR_GREEN_1 = 0xFF_00_D8_57;
    public static uint COLOR_GREEN_2 = 0xFF_00_D8_00;

    public static uint COLOR_YELLOWISH_GREEN = 0xFF_90_D8_00;

    public static uint COLOR_YELLOW_0 = 0xFF_BC_D8_00;
    public static uint COLOR_YELLOW_1 = 0xFF_D8_CA_00;

    public static uint COLOR_ORANGE = 0xFF_D8_73_00;

    public static uint COLOR_RED_0 = 0xFF_D8_48_00;
    public static uint COLOR_RED_1 = 0xFF_D8_00_00;

    public static uint COLOR_MAGENTA_0 = 0xFF_D8_00_00;
    public static uint COLOR_MAGENTA_1 = 0xFF_D8_00_9F;
    public static uint COLOR_MAGENTA_2 = 0xFF_D8_00_D8;

    public static uint COLOR_VIOLET = 0xFF_82_00_D8;

    public static uint COLOR_DARK_BLUE = 0xFF_48_00_D8;
    public static uint COLOR_BLUE_0 = 0xFF_00_00_D8;
    public static uint COLOR_BLUE_1 = 0xFF_00_57_D8;
    public static uint COLOR_BLUE_LIGHT = 0xFF_00_90_D8;

    /// <summary>
    /// Every light call in this class goes through this one controller instance.
    /// </summary>
    private ILightFXController lightFX = new LightFXController();

    /// <summary>
    /// Set only by Init, and false unless LFX_Initialize succeeds and the device type is
    /// DEVTYPE_NotebookReal; while false, CanPlayLight refuses every request.
    /// </summary>
    private bool isInit = false;
    private AlienFXLights currentAnimation = AlienFXLights.No;
    private Slider mainSlider;

    public AlienFXLightsController()
    {
    }

    public enum AlienFXLights
    {
        No,
        Kill,
        Dance,
        Police,
        Win,
        Dead
    }

    public void Init()
    {
        Debug.Log("AlienFXLightsController::Init");

        // The device is queried only after LFX_Initialize reports LFX_Success; any other result
        // leaves isInit false.
        LFX_Result result = lightFX.LFX_Initialize();
        LFX_DeviceType type = default(LFX_DeviceType);

        if (result == LFX_Result.LFX_Success)
        {
            StringBuilder buffer = new StringBuilder();
            // Fills type for device 0; the type, not the description text, decides isInit below.
            lightFX.LFX_GetDeviceDescription(0, buffer, 255, ref type);

            if (type == LFX_DeviceType.DEVTYPE_NotebookReal)
            {
                Debug.Log("AlienFXLightsController::Init init true");
                this.isInit = true;
            }
            else
            {
                Debug.Log("AlienFXLightsController::Init notebook not found - init false");
                this.isInit = false;
            }
        }
        else
        {
            Debug.Log("AlienFXLightsController::Init init false");
            this.isInit = false;
        }

        // Needs a GameObject named "MainMenu" with a Slider among its children; ShowAllLights
        // writes progress into this slider, so calling it before Init finds mainSlider null.
        mainSlider = GameObject.Find("MainMenu").GetComponentInChildren<Slider>();
    }

    public void PlayKillLight()
    {
        if (!CanPlayLight())
        {
            return;
        }

        // Only records the state and makes no light call; until ResetCurrentLight runs,
        // CanPlayLight returns false for further requests.
        currentAnimation = AlienFXLights.Kill;
    }

    /// <summary>
    /// Yields WaitForSeconds, which take effect when run as a Unity coroutine: each color shows on
    /// pos for pause1 seconds, then is cleared for pause2 seconds, and the slider advances by
    /// 1/list.Count per color. Example: 4 colors with pause1 0.5 and pause2 0.1 give slider steps
    /// 0.25, 0.5, 0.75, 1.0 over 2.4 seconds.
    /// </summary>
    public IEnumerator ShowAllLights(LFX_Position pos, List<uint> list, float pause1, float pause2)
    {
        mainSlider.value = 0;
        // With an empty list the loop body never runs, so this value is never added and the slider
        // goes straight from 0 to 1.
        float delta = 1f / list.Count;
        foreach (var col in list)
        {
            ShowColor(pos, col);
            mainSlider.value += delta;
            UnityEngine.Debug.Log("show collor " + col);
            yield return new WaitForSeconds(pause1);
            HideColor(pos);
            yield return new WaitForSeconds(pause2);
        }

        // Sets exactly 1 at the end, whatever rounding the repeated additions left.
        mainSlider.value = 1;
        // Reached only when the coroutine runs to completion; a coroutine stopped early skips this
        // reset.
        ReleaseLights();
    }


    private void ShowColor(LFX_Position pos, uint color)
    {
        this.lightFX.LFX_Light(pos, color);
        this.lightFX.LFX_Update();
    }

    private void HideColor(LFX_Position pos)
    {
        // Clears only pos by writing the color value 0, unlike ReleaseLights, which resets through
        // LFX_Reset.
        uint color = 0x00000000;
        this.lightFX.LFX_Light(pos, color);
        this.lightFX.LFX_Update();
    }

    private void ReleaseLights()
    {
        this.lightFX.LFX_Reset();
        this.lightFX.LFX_Update();
    }

    private void ResetCurrentLight()
    {
        currentAnimation = AlienFXLights.No;
    }

    private bool CanPlayLight()
    {
        // Both conditions are needed: no animation recorded and a successful Init.
        return currentAnimation == AlienFXLights.No && isInit;
    }
}

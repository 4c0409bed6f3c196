/*
 * Start initializes the lights controller singleton. ShowAllLights builds an eighteen-color
 * palette and runs the controller's ShowAllLights coroutine on every light position, held in cor
 * so that a later call can stop it.
 */
using UnityEngine;

public class AlienFxController : MonoBehaviour
{
    Coroutine cor;
    void Start()
    {
        AlienFXLightsController.Instance.Init();
    }

    public void ShowAllLights()
    {
        // The order of the adds sets the palette order passed to the coroutine.
        var palete = new System.Collections.Generic.List<uint>();
        palete.Add(AlienFXLightsController.COLOR_CYAN);
        palete.Add(AlienFXLightsController.COLOR_GREEN_0);
        palete.Add(AlienFXLightsController.COLOR_GREEN_1);
        palete.Add(AlienFXLightsController.COLOR_GREEN_2);
        palete.Add(AlienFXLightsController.COLOR_YELLOWISH_GREEN);
        palete.Add(AlienFXLightsController.COLOR_YELLOW_0);
        palete.Add(AlienFXLightsController.COLOR_YELLOW_1);
        palete.Add(AlienFXLightsController.COLOR_ORANGE);
        palete.Add(AlienFXLightsController.COLOR_RED_0);
        palete.Add(AlienFXLightsController.COLOR_RED_1);
        palete.Add(AlienFXLightsController.COLOR_MAGENTA_0);
        palete.Add(AlienFXLightsController.COLOR_MAGENTA_1);
        palete.Add(AlienFXLightsController.COLOR_MAGENTA_2);
        palete.Add(AlienFXLightsController.COLOR_VIOLET);
        palete.Add(AlienFXLightsController.COLOR_DARK_BLUE);
        palete.Add(AlienFXLightsController.COLOR_BLUE_0);
        palete.Add(AlienFXLightsController.COLOR_BLUE_1);
        palete.Add(AlienFXLightsController.COLOR_BLUE_LIGHT);

        // Stopping the previous run first keeps repeated calls from running two coroutines at
        // once.
        if (cor != null) StopCoroutine(cor);
        cor = StartCoroutine(AlienFXLightsController.Instance.ShowAllLights(AlienFXManagedWrapper.LFX_Position.LFX_ALL, palete, 1, 1));
    }
}

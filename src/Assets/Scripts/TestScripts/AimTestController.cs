/*
 * Lets UI sliders tune the player's aim arrow live. Start shows the arrow container, and OnGUI
 * copies the four slider values into the arrow's size, sine magnitude, scale decrease percentage
 * and distance clamp.
 */
using Assets.Scripts.Characters.PlayerCharacter.Aimer;
using Rewired;
using UnityEngine;
using UnityEngine.UI;

public class AimTestController : MonoBehaviour
{
    public PlayerCharacterAimArrow ArrowContainer;
    public Slider ArrowSizeSlider;
    public Slider SinMagSlider;
    public Slider DecreasePrcSLider;
    public Slider DistanceClampSlider;

    
    void Start()
    {
        ArrowContainer.ShowContainer(true);
    }

    /// <summary>
    /// OnGUI can run more than once per frame, and each call copies the values again.
    /// </summary>
    private void OnGUI()
    {
        ArrowContainer.ArrowSize = ArrowSizeSlider.value;
        ArrowContainer.SinMag = SinMagSlider.value;
        ArrowContainer.PercentToDecreaseScale = DecreasePrcSLider.value;
        ArrowContainer.DistanceClamp = DistanceClampSlider.value;
    }

    void Update()
    {
        
    }

}

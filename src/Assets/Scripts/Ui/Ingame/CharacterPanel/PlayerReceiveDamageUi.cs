/*
 * Drives a red screen overlay and a splatter image that fade in when players take damage and fade
 * out when health is restored. Init subscribes once to health events: the first player's in
 * single-player games, or every player's plus the player-destroy event otherwise. Each Show
 * variant sets target colours and restarts a blend that Update runs each frame. Hide and Reset aim
 * back at the fully transparent defaults.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerReceiveDamageUi : MonoBehaviour
{
    public Image image;
    public Image imageSplatter;

    /// <summary>
    /// Alpha caps for the overlay and the splatter, used directly when damage is 1 or more.
    /// </summary>
    private float maxImageIntensity = 0.5f;
    private float maxImageSplatterIntensity = 0.8f;

    private Animator anim;
    private CharacterBase player;
    private Color defaultImageColor;
    private Color defaultImageSplatterColor;

    private Color targetImageColor;
    private Color targetImageSplatterColor;

    private bool isLerping;
    private float lerpDelta;
    private bool isShow = false;
    bool isInit = false;

    void Start()
    {
        anim = GetComponent<Animator>();
        // The Animator is disabled at start; the colours here come only from Update's blend.
        anim.enabled = false;

        // Both defaults keep their colour with zero alpha, so showing and hiding change only the
        // alpha.
        defaultImageColor = GetColorWithIntensity(Color.red, 0f);
        defaultImageSplatterColor = GetColorWithIntensity(Color.white, 0f);
    }

    public void Init()
    {
        // Prevents subscribing twice; Reset clears the flag so Init can run again.
        if (isInit) return;
        isInit = true;

        if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Single)
        {
            PlayerCharacter character = EpisodeController.instance.characters.GetPlayerCharacter(0);
            character.health.onReceiveDamage += Show;
            character.health.onRestoreHp += Hide;
        }
        else
        {
            foreach (var i in EpisodeController.instance.characters.GetAllPlayers())
            {
                i.Value.health.onReceiveDamage += MultiplayerShow;
                i.Value.health.onRestoreHp += MultiplayerHide;
            }
            
            EpisodeController.instance.characters.onPlayerDestroy += MultiplayerHide;
        }
    }

    void Update()
    {
        if (isLerping)
        {
            lerpDelta += Time.deltaTime;
            // Lerping from the current colour with a growing t speeds the blend up; once lerpDelta
            // reaches 1 the colour equals the target, and the blend stops on the next frame past
            // 1.
            image.color = Color.Lerp(image.color, targetImageColor, lerpDelta);
            imageSplatter.color = Color.Lerp(imageSplatter.color, targetImageSplatterColor, lerpDelta);

            if (lerpDelta > 1f)
            {
                isLerping = false;
            }
        }
    }

    void MultiplayerShow(CharacterHealth owner, ref float damageamount)
    {
        // Starting from the extremes lets the first living player set both values.
        var stMaxHealth = float.MinValue;
        var stHealth = float.MaxValue;
        foreach (var i in EpisodeController.instance.characters.GetAllPlayers())
        {
            // Dead players are skipped, so the overlay reflects the largest max health and the
            // lowest current health among the living.
            if (i.Value.health.IsDead()) continue;

            if (i.Value.health.maxHealth > stMaxHealth)
            {
                stMaxHealth = i.Value.health.maxHealth;
            }
            if (i.Value.health.currentHealth < stHealth)
            {
                stHealth = i.Value.health.currentHealth;
            }
        }

        Show(stMaxHealth, stHealth, damageamount);
    }

    /// <summary>
    /// The overlay fades only when every living player is back at full health.
    /// </summary>
    void MultiplayerHide()
    {
        bool isMaxHealth = true;
        foreach (var i in EpisodeController.instance.characters.GetAllPlayers())
        {
            if (i.Value.health.IsDead()) continue;

            if (i.Value.health.currentHealth != i.Value.health.maxHealth)
            {
                isMaxHealth = false;
            }
        }

        if (isMaxHealth)
        {
            Hide();
        }
    }

    void Show(float maxHealth, float currentHealth, float damageamount)
    {
        var health = maxHealth - (currentHealth - damageamount) / maxHealth;
        // Damage below 1 scales the alpha by the computed health value; damage of 1 or more uses
        // the cap directly, 0.5 for the overlay and 0.8 for the splatter.
        float imageIntensity = damageamount < 1f ? maxImageIntensity * health : maxImageIntensity;
        targetImageColor = GetColorWithIntensity(defaultImageColor, imageIntensity);

        imageIntensity = damageamount < 1f ? maxImageSplatterIntensity * health : maxImageSplatterIntensity;
        targetImageSplatterColor = GetColorWithIntensity(defaultImageSplatterColor, imageIntensity);
        isLerping = true;
        lerpDelta = 0f;
    }

    /// <summary>
    /// Single-player handler: the same computation as the float overload, read from the damaged
    /// character's own health.
    /// </summary>
    void Show(CharacterHealth owner, ref float damageamount)
    {
        var health = owner.maxHealth - (owner.currentHealth - damageamount) / owner.maxHealth;
        float imageIntensity = damageamount < 1f ? maxImageIntensity * health : maxImageIntensity;
        targetImageColor = GetColorWithIntensity(defaultImageColor, imageIntensity);

        imageIntensity = damageamount < 1f ? maxImageSplatterIntensity * health : maxImageSplatterIntensity;
        targetImageSplatterColor = GetColorWithIntensity(defaultImageSplatterColor, imageIntensity);
        isLerping = true;
        lerpDelta = 0f;
    }

    public void Hide()
    {
        targetImageColor = defaultImageColor;
        targetImageSplatterColor = defaultImageSplatterColor;
        isLerping = true;
        lerpDelta = 0f;
    }

    public void Reset()
    {
        isLerping = true;
        targetImageColor = defaultImageColor;
        targetImageSplatterColor = defaultImageSplatterColor;
        // The colours are set immediately rather than blended, so the overlay vanishes on the same
        // frame.
        image.color = defaultImageColor;
        imageSplatter.color = defaultImageSplatterColor;

        isInit = false;
    }

    Color GetColorWithIntensity(Color col, float a)
    {
        // Keeps the RGB channels and replaces only the alpha.
        return new Color(col.r, col.g, col.b, a);
    }
}

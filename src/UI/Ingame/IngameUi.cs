/*
 * Central in-game HUD controller, reached through a lazily found singleton. It owns the scene
 * containers and prefabs for per-object HUD elements. Each element is created through one
 * instantiate-parent-reset helper and then initialised with its world target, and Reset destroys
 * them all again. It also shows or hides the per-player interaction, inventory and single-player
 * panels according to how many players the episode has. Interaction prompt updates are routed to
 * the right panel by game type.
 */
using System.Collections.Generic;
using Assets.Scripts.Interactables.Base.Interactions;
using Interactables.Base.Interactions;
using Ui;
using Ui.GameCore;
using Ui.Ingame.CharacterPanel;
using Ui.Ingame.Hud;
using Ui.Ingame.Interactions;
using Ui.Ingame.Objectives;
using Ui.Ingame.PoliceEventUi;
using Ui.Ingame.Posters;
using Ui.Options;
using UnityEngine;
using UnityEngine.UI;
using Ui.Base;
using ui = Ui;
using StaminaIndicator = Ui.Ingame.CharacterPanel.StaminaIndicator;

namespace Ui.Ingame
{
    public class IngameUi : BaseUi
    {
        private static IngameUi _instance;

        public static IngameUi instance
        {
            get
            {
                // The lookup by name only works because Awake renames this object to InGameUi.
                // GameObject.Find skips inactive objects, so the object must be active the first
                // time this property is read.
                if (_instance == null)
                {
                    _instance = GameObject.Find("InGameUi").GetComponent<IngameUi>();
                }

                return _instance;
            }
        }

        public Transform objectiveDirectionContainer;
        public Transform characterHudContainer;
        public Transform interactableHudContainer;
        public Transform objectiveUiContainer;
        public Transform pointerUiContainer;


        public GameObject objectiveDirectionPrefab;
        public GameObject characterHudPrefab;
        public GameObject interactableHudPrefab;
        public GameObject objectiveUiPrefab;
        public GameObject objectiveUiOptionalPrefab;
        public GameObject pointerUiPrefab;
        public GameObject timerUiPrefab;

        public InteractionUi interactionUiSinglePlayer;
        /// <summary>
        /// interactionUi, interactionPlayerUi and inventoryUi are indexed by the same slot number,
        /// so all three must be at least as long as interactionUi and as the episode's player
        /// count.
        /// </summary>
        public InteractionUi[] interactionUi;
        public InteractionUi[] interactionPlayerUi;
        public InventoryUi[] inventoryUi;
        public StaminaIndicator[] staminaIndicator;
        public StaminaIndicator[] staminaIndicatorPredator;
        public SkillButtonUi[] skillButton;
        public PoliceEventUi.PoliceEventUi policeEventUi;
        public RestartLabelUi restartLabel;
        public PosterImageUi posterImageUi;
        public ObjectiveOverlayUi objectivesOverlay;
        public CraftButtonUi[] craftButtonUi;
        public CraftAvailableUi[] craftAvailableIcon;
        public PlayerReceiveDamageUi playerReceiveDamageUi;
        public BossHpPanel bossHpPanel;
        public MultiplayerTimerUi multiplayerTimerUI;

        public override void Awake()
        {
            base.Awake();

            // Renamed here so the singleton getter's GameObject.Find call can locate it.
            gameObject.name = "InGameUi";

            policeEventUi.Init();
        }

        // Use this for initialization
        public void Start()
        {
        }

        

        public override void OnBackPressed()
        {
        }

        public override void Show()
        {
            base.Show();

            // OnOptionsChange runs right here, refreshing the per-player prompts at once; its null
            // return adds no handler to onOptionsApply.
            OptionsNewUi.instance.onOptionsApply += OnOptionsChange();
        }

        public override void Hide()
        {
            base.Hide();

            OptionsNewUi.instance.onOptionsApply += OnOptionsChange();
        }

        private OptionsNewUi.OnOptionsAllpy OnOptionsChange()
        {
            for (int i = 0; i < EpisodeController.instance.characters.GetAllPlayers().Count; i++)
            {
                // Each player's prompt panel is shown only when the availableActionsHelp option
                // equals 1.
                interactionPlayerUi[i].Show(AppController.instance.context.options.values.availableActionsHelp == 1 ? true : false);
            }

            return null;
        }

        public void Reset()
        {
            // Clears every spawned HUD element before the per-panel resets, so an episode restart
            // begins with empty containers.
            ClearContainer(objectiveDirectionContainer);
            ClearContainer(characterHudContainer);
            ClearContainer(interactableHudContainer);
            ClearContainer(objectiveUiContainer);
            ClearContainer(pointerUiContainer);

            posterImageUi.Reset();
            policeEventUi.Reset();
            restartLabel.Reset();
            playerReceiveDamageUi.Reset();
            multiplayerTimerUI.Reset();
        }

        /// <summary>
        /// Needs the episode's players to exist, since the first two steps read the player list and
        /// the player characters.
        /// </summary>
        public void InitTnteractionAndHideMultiplayer() 
        {
            InitInteractionPlayerUi();
            HideMultiplayerUi();
            playerReceiveDamageUi.Init();
        }

        private void HideMultiplayerUi()
        {
            int playersCount = EpisodeController.instance.characters.GetAllPlayers().Count;
            for (int i = 0; i < interactionUi.Length; i++)
            {
                
                // Example: with 2 players and 4 slots, slots 0 and 1 are shown and slots 2 and 3
                // are hidden.
                bool show = i <= playersCount - 1;

                interactionUi[i].Show(show);
                interactionPlayerUi[i].Show(show);
                inventoryUi[i].Show(show);
            }

            // With exactly one player, the single-player prompt panel replaces slot 0. Otherwise
            // the single panel is hidden and slot 0 is forced visible.
            bool showSingle = playersCount == 1;
            interactionUiSinglePlayer.Show(showSingle);
            interactionUi[0].Show(!showSingle);
        }

        public void UpdateInteractionUi(Dictionary<InteractionType, Interaction> activeInteractions, int playerId)
        {
            // Multiplayer sends the prompts to the panel of playerId; every other game type uses
            // the single-player panel and ignores playerId.
            if (AppController.instance.context.CurrentGameType == AppControllerContext.GameTypeE.Multiplayer)
            {
                interactionUi[playerId].UpdatePrompts(activeInteractions);
            } else
            {
                interactionUiSinglePlayer.UpdatePrompts(activeInteractions);
            }
        }
        public void InitInteractionPlayerUi()
        {
            for (int i = 0; i < EpisodeController.instance.characters.GetAllPlayers().Count; i++)
            {
                // Slot i is bound to player i through the follow helper found on the panel's
                // children.
                interactionPlayerUi[i].GetComponentInChildren<SetupInteractionPromptToFolowPlayer>().Init(i);
            }
        }

        public void ShowPosterImage(Sprite imageToShow, string captionText, string actionCaption = "", bool tutorial = false)
        {
            posterImageUi.Show(imageToShow, captionText, actionCaption, tutorial);
        }

        public void HidePosterImage()
        {
            posterImageUi.Hide();
        }

        private void ClearContainer(Transform container)
        {
            // Destroy is deferred to the end of the frame, so the loop still sees every child, and
            // the old elements linger until then.
            foreach (Transform o in container)
            {
                Destroy(o.gameObject);
            }
        }

        public ObjectiveDirection AddObjectiveDirection(Transform transform, ObjectiveBase objective)
        {
            var objectiveDirection = CreateObjectInside<ObjectiveDirection>(objectiveDirectionContainer, objectiveDirectionPrefab);
            objectiveDirection.Init(transform, objective);
            return objectiveDirection;
        }

        public CharacterHudUi AddCharacterHud(CharacterHud characterHud)
        {
            var characterHudUi = CreateObjectInside<CharacterHudUi>(characterHudContainer, characterHudPrefab);
            characterHudUi.Init(characterHud);
            return characterHudUi;
        }

        public InteractableHudUi AddInteractableHud(Interactables.Base.InteractableObject interactableObject)
        {
            var interactableHudUi = CreateObjectInside<InteractableHudUi>(interactableHudContainer, interactableHudPrefab);
            interactableHudUi.Init(interactableObject);
            return interactableHudUi;
        }

        public TimerItemUi AddTimerItemUi(Interactables.Base.InteractableObject interactableObject)
        {
            // Timer elements share the interactable HUD container, so Reset clears them together
            // with the interactable icons.
            var timerItemUi = CreateObjectInside<TimerItemUi>(interactableHudContainer, timerUiPrefab);
            timerItemUi.Init(interactableObject);
            return timerItemUi;
        }

        public PointerUi AddPointer(Transform target, Sprite icon)
        {
            PointerUi pointerUi = CreateObjectInside<PointerUi>(pointerUiContainer, pointerUiPrefab);
            pointerUi.Init(target, icon);
            return pointerUi;
        }

        public ObjectiveUi AddObjectiveUi(Objective objective)
        {
            // Optional objectives get their own prefab, and the UI is attached to the objective
            // before Init runs.
            var container = objective.IsOptional() ? objectiveUiOptionalPrefab : objectiveUiPrefab;
            var objectiveUi = CreateObjectInside<ObjectiveUi>(objectiveUiContainer, container);
            objective.SetUi(objectiveUi);
            objectiveUi.Init(objective, false);
            return objectiveUi;
        }

        private T CreateObjectInside<T>(Transform container, GameObject prefab) where T : MonoBehaviour
        {
            // The prefab must carry T on its root object, because GetComponent here does not
            // search children.
            var objectiveDirection = Object.Instantiate(prefab).GetComponent<T>();
            // SetParent keeps the world pose, so the local position, scale and rotation are
            // overwritten afterwards to place the element predictably.
            objectiveDirection.transform.SetParent(container);
            // Zero minus (0, -20) gives a local position of (0, 20, 0).
            objectiveDirection.transform.localPosition = Vector3.zero - new Vector3(0, -20);
            objectiveDirection.transform.localScale = Vector3.one;
            objectiveDirection.transform.localRotation = Quaternion.identity;

            return objectiveDirection;
        }
    }
}

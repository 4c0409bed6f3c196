using System;
using System.Collections.Generic;
using Interactables.Base.Interactions;
using Ui.Shared;
using System.Reflection;
using Ui;
using Ui.Base;
using Ui.Ingame;
using Ui.Ingame.CharacterPanel;
using Ui.Ingame.Hud;
using Ui.Ingame.Interactions;
using Ui.Ingame.Objectives;
using UnityEngine;
using UnityEngine.UI;
using static Host.LevelScene;

namespace Host
{
    // The in-level screen (IngameUi) as the designer filled it: a ui element for every part its fields hold (two per player for the
    // per-player arrays), and the prefabs it instantiates (character huds, interaction huds, objective rows, pointers, directions).
    public static class LevelUi
    {
        const int Players = 2;
        const int Slots = 4; // the lists of parts are the inventory's slots

        public static void Build(IngameUi ui)
        {
            ui.characterHudPrefab = Prefab<CharacterHudUi>("pref_CharacterHudUi");
            var hud = ui.characterHudPrefab.GetComponent<CharacterHudUi>();
            hud.alertsConfig = new List<CharacterHudUi.AlertIconConfig>();
            foreach (CharacterHud.AlertEmotionId id in Enum.GetValues(typeof(CharacterHud.AlertEmotionId)))
            {
                var icon = Element(hud.alertsRoot.gameObject, "Alert_" + id).GetComponent<CanvasGroup>();
                hud.alertsConfig.Add(new CharacterHudUi.AlertIconConfig { emotionId = id, canvasGroup = icon });
            }
            // The floating icons (drunk, ...) fade in and out as they rise.
            foreach (HudFloatingIcon icon in ui.characterHudPrefab.GetComponentsInChildren<HudFloatingIcon>(true))
            {
                icon.opacityCurve = new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.2f, 1f), new Keyframe(1f, 0f));
            }
            ui.interactableHudPrefab = Prefab<InteractableHudUi>("pref_InteractableHudUi");
            ui.timerUiPrefab = Prefab<TimerItemUi>("pref_TimerItemUi");
            ui.pointerUiPrefab = Prefab<PointerUi>("pref_PointerUi");
            ui.objectiveUiPrefab = Prefab<ObjectiveUi>("pref_ObjectiveUi");
            ui.objectiveUiOptionalPrefab = Prefab<ObjectiveUi>("pref_ObjectiveUiOptional");
            ui.objectiveDirectionPrefab = Prefab<ObjectiveDirection>("pref_ObjectiveDirection");
            // The prompts over the players' heads live on a canvas of their own, beside the screen (they show while it hides).
            var overPlayers = Element(ui.transform.parent.gameObject, "InteractionPlayerUi");
            overPlayers.AddComponent<Canvas>();
            ui.interactionPlayerUi = new InteractionUi[Players];
            for (int i = 0; i < Players; i++)
            {
                ui.interactionPlayerUi[i] = Element(overPlayers, "interactionPlayerUi" + i).AddComponent<InteractionUi>();
            }
            Fill(ui, 3);
            // The skill buttons' character portraits (missing art: blank sprites) and the portrait material.
            foreach (SkillButtonUi skill in ui.skillButton)
            {
                skill.PortraitActive = new Material((Shader)null);
                for (int i = 0; i < skill.PortraitDatas.Length; i++)
                {
                    skill.PortraitDatas[i] = new PlayerPortraitData
                    {
                        Type = (EpisodeController.CharacterTypeE)i, Portrait = Blank(), Active = Blank(), BackMask = Blank(), FrontMask = Blank()
                    };
                }
            }
            Prompts(ui.interactionUiSinglePlayer);
            foreach (InteractionUi i in ui.interactionUi)
            {
                Prompts(i);
            }
            foreach (InteractionUi i in ui.interactionPlayerUi)
            {
                i.isOverPlayerUI = true;
                Prompts(i);
                var follow = Element(i.gameObject, "FollowPlayer");
                follow.AddComponent<SetupInteractionPromptToFolowPlayer>();
                Element(follow, "Prompts").AddComponent<UiFollowWorldTransform>();
            }
        }

        static Sprite Blank()
        {
            return Sprite.Create(new Texture2D(1, 1), new Rect(0f, 0f, 1f, 1f), Vector2.zero);
        }

        // A key prompt per interaction type the player's sensor reports (use, pick up, use item, aim, skill, accelerate, brake).
        static void Prompts(InteractionUi ui)
        {
            ui.promptsConfig = new List<InteractionUi.InteractionKeyPromptConfig>();
            foreach (InteractionType type in Enum.GetValues(typeof(InteractionType)))
            {
                if (type == InteractionType.ACTIVATE)
                {
                    continue;
                }
                var prompt = Element(ui.gameObject, "Prompt_" + type).AddComponent<KeyPrompt>();
                Fill(prompt, 0);
                ui.promptsConfig.Add(new InteractionUi.InteractionKeyPromptConfig { interactionType = type, prompt = prompt });
            }
        }

        // A ui prefab: the element with its component and the parts its fields hold; it follows a world object where it can.
        static GameObject Prefab<T>(string name) where T : Component
        {
            var go = Element(null, name);
            go.AddComponent<UiFollowWorldTransform>();
            Fill(go.AddComponent<T>(), 2);
            return go;
        }

        // A plain ui element: a rect with a canvas group, an image, a text and an animator, and a "Fill" image child.
        static GameObject Element(GameObject parent, string name)
        {
            var go = parent != null ? Child(parent, name) : new GameObject(name);
            Complete(go);
            return go;
        }

        static void Complete(GameObject go)
        {
            foreach (Type t in new[] { typeof(RectTransform), typeof(CanvasGroup), typeof(Image), typeof(Text), typeof(Animator), typeof(Animation) })
            {
                if (go.GetComponent(t) == null)
                {
                    go.AddComponent(t);
                }
            }
            if (go.transform.Find("Fill") == null)
            {
                Child(go, "Fill").AddComponent<Image>();
            }
        }

        // Each empty public or [SerializeField] field holding a part gets an element of its own, named after the field
        // (arrays: one per player; lists: one per inventory slot).
        static void Fill(Component c, int depth)
        {
            const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            Assembly game = typeof(AppController).Assembly;
            for (Type t = c.GetType(); t != null && t.Assembly == game; t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(all))
                {
                    Type ft = f.FieldType;
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(HideInInspector)) || f.IsDefined(typeof(NonSerializedAttribute)))
                    {
                        continue;
                    }
                    object value = f.GetValue(c);
                    if (ft.IsArray && value == null || value is Array a && a.Length == 0)
                    {
                        Type et = ft.GetElementType();
                        if (!Part(et))
                        {
                            continue;
                        }
                        var array = Array.CreateInstance(et, Players);
                        for (int i = 0; i < Players; i++)
                        {
                            array.SetValue(Make(c, f.Name + i, et, depth), i);
                        }
                        f.SetValue(c, array);
                    }
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && (value == null || ((System.Collections.IList)value).Count == 0))
                    {
                        Type et = ft.GetGenericArguments()[0];
                        if (!Part(et))
                        {
                            continue;
                        }
                        var list = (System.Collections.IList)Activator.CreateInstance(ft);
                        for (int i = 0; i < Slots; i++)
                        {
                            list.Add(Make(c, f.Name + i, et, depth));
                        }
                        f.SetValue(c, list);
                    }
                    else if (value as UnityEngine.Object == null && Part(ft))
                    {
                        f.SetValue(c, Make(c, f.Name, ft, depth));
                    }
                    else if (value is Component part && Part(ft))
                    {
                        Complete(part.gameObject); // a part the screen's builder made bare
                        if (depth > 0 && ft.Assembly == game)
                        {
                            Fill(part, depth - 1);
                        }
                    }
                }
            }
        }

        static bool Part(Type t)
        {
            return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !typeof(BaseUi).IsAssignableFrom(t);
        }

        static object Make(Component owner, string name, Type t, int depth)
        {
            var go = Element(owner.gameObject, name);
            if (t == typeof(GameObject))
            {
                return go;
            }
            Component part = go.GetComponent(t) ?? go.AddComponent(t);
            if (depth > 0 && t.Assembly == typeof(AppController).Assembly)
            {
                Fill(part, depth - 1);
            }
            return part;
        }
    }
}

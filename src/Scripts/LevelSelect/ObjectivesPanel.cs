/*
 * Shows up to 15 objective rows, filled from the objectives bank for a scene, from completed level
 * challenges, or from lines of text. Rows are filled in order without gaps. Reveals are queued as
 * DelayedTasks staggered by row and run by Update, except objective rows in non-progressable mode,
 * which appear at once. In progressable mode, a completed objective also adds its stat points to
 * the game result statistics panel. Init must run before any fill call, since it finds the rows
 * and that panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.LevelChallenges;
using Ui;
using Ui.GameResult;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Ui.LevelSelect
{
    public class ObjectivesPanel : MonoBehaviour
    {
        public Image Bg;
        public Text Title;
        public GameObject ObjRoot;

        /// <summary>
        /// When true, objective rows appear one by one and award stat points; when false, they
        /// appear at once.
        /// </summary>
        private bool _isProgressable;
        private StatisticsPanelUi _statisticsPanelUi;
        private List<CheckBoxExtendController> _fields = new List<CheckBoxExtendController>();
        /// <summary>
        /// Row count; Init expects children named "pref_levelObjective (1)" to "pref_levelObjective
        /// (15)" under ObjRoot.
        /// </summary>
        private int _fieldMax = 15;
        /// <summary>
        /// Pending reveals and callbacks, counted down in Update.
        /// </summary>
        private List<DelayedTask> _delayeActions = new List<DelayedTask>();

        public void Init(bool isProgressable)
        {
            _isProgressable = isProgressable;
            Title.text = LocalizationStrings.Get("Objectives/Title", LocalizationStrings.Category_UI).ToUpper();

            _statisticsPanelUi = GameResultUi.instance.GetStatisticsPanelUi();

            for (int i = 1; i <= _fieldMax; i++)
            {
                var child = (CheckBoxExtendController)ObjRoot.transform.Find("pref_levelObjective (" + i + ")").GetComponent(typeof(CheckBoxExtendController));
                child.Init();
                _fields.Add(child);
            }
        }

        public void UpdateLevelObjectives(string sceneName, bool showAll = true, bool doneOnly = false)
        {
            Title.text = LocalizationStrings.Get("Objectives/Title", LocalizationStrings.Category_UI).ToUpper();

            // Each non-matching bank entry met before the match resets every row, so a scene with
            // no entry leaves all rows reset.
            var bank = LevelObjectivesController.instance.Bank.LevelObjectives;
            foreach (var obj in bank)
            {
                if (obj.LevelName.Equals(sceneName))
                {
                    // id is the next free row; since id never exceeds i, each write lands on a row
                    // already reset in this pass.
                    var id = 0;
                    for (int i = 0; i < _fieldMax; i++)
                    {
                        _fields[i].Reset();
                        if (i < obj.LevelObjs.Count)
                        {
                            var lvlObj = obj.LevelObjs[i];
                            var isDone = LevelObjectivesController.instance.IsDone(lvlObj);
                            var isPointsAdded = LevelObjectivesController.instance.IsPointsAdded(lvlObj);
                            // doneOnly lists just completed objectives; otherwise an objective
                            // shows if showAll is set, it is done, or it is not hidden.
                            if (doneOnly)
                            {
                                if (!isDone)
                                    continue;

                                _fields[id].SetData(lvlObj, isDone, isPointsAdded);
                                // Titles containing "-OR-" are shown without a checkbox.
                                _fields[id].SetCheckBox(!lvlObj.Title.Contains("-OR-"));
                                ShowObjItem(id, lvlObj, isDone, isPointsAdded);
                                id++;
                                continue;
                            }

                            if (showAll || isDone || !lvlObj.IsHidden)
                            {
                                _fields[id].SetData(lvlObj, isDone, isPointsAdded);
                                _fields[id].SetCheckBox(!lvlObj.Title.Contains("-OR-"));
                                ShowObjItem(id, lvlObj, isDone, isPointsAdded);
                                id++;
                            }
                        }
                    }

                    if (_isProgressable)
                    {
                        // Runs the statistics check after the last reveal; six objectives give a
                        // 1.98 s delay.
                        _delayeActions.Add(new DelayedTask()
                        {
                            Delay = obj.LevelObjs.Count * 0.33f, 
                            Act = _statisticsPanelUi.CheckToOpen
                        });
                    }
                    break;
                }
                else
                {
                    for (int i = 0; i < _fieldMax; i++)
                    {
                        _fields[i].Reset();
                    }
                }
            }
        }
    

    public void UpdateLevelChallenges()
    {
        Title.text = LocalizationStrings.Get("LevelChallenge/Title", LocalizationStrings.Category_UI).ToUpper();
        var doneChallenge = LevelChallengeObjectiveController.Instance.CheckDoneChallenges();
        int id = 0;

        for (int i = 0; i < _fieldMax; i++)
        {
            _fields[i].Reset();
            // Challenge types are read as enum values 0 to 14. Completed ones fill rows in order,
            // and their stat values are added right away, not when the row appears.
            if (doneChallenge.ContainsKey((LevelChallengeObjective.LevelChallengeTypeE) i))
            {
                Debug.Log(" ----- UpdateLevelChallenges set data ----- ");
                var challenge = doneChallenge[(LevelChallengeObjective.LevelChallengeTypeE) i];
                _fields[id].SetData(challenge);
                ShowText(id);
                _statisticsPanelUi.AddStatValues(challenge.DoneStat, challenge.DoneStatValue);
                id++;
            }

        }
    }

    public void FillTextData(string data)
        {
            // One row per line, lines past 15 are dropped; each is localized in the "Character
            // descriptions" category and appears 0.05 s after the previous.
            var descriptions = data.Split('\n').ToList();
            for (int i = 0; i < _fieldMax; i++)
            {
                _fields[i].Reset();
                if (i < descriptions.Count)
                {
                    _fields[i].SetData(new DynamicLocalizedString(descriptions[i], "Character descriptions").Value);
                    ShowText(i, 0.05f);
                }
            }
        }

        public void ShowText(int id, float time = 0.33f)
        {
            // Row id appears id × time seconds from now, e.g. row 3 at 0.99 s with the default.
            var dt = new DelayedTask()
            {
                Delay = id * time,
                Act = () => _fields[id].Show()
            };
            _delayeActions.Add(dt);
        }

        private void ShowObjItem(int id, LevelObjective lvlObj, bool isDone, bool isPointsAdded)
        {
            if (_isProgressable)
            {
                var dt = new DelayedTask()
                {
                    Delay = id * 0.33f,
                    Act = () =>
                    {
                        _fields[id].Show();
                        // Points go to the statistics panel only for done objectives that
                        // IsPointsAdded reports false for, after which RemoveIsAddPoints is called
                        // for that objective.
                        if (!isDone || isPointsAdded)
                            return;
                        _statisticsPanelUi.AddStatValues(lvlObj.DoneStat, lvlObj.DoneStatValue);
                        LevelObjectivesController.instance.RemoveIsAddPoints(lvlObj);
                    }
                };
                _delayeActions.Add(dt);
            }
            else _fields[id].Show(true);
        }

        void Update()
        {
            if (!_delayeActions.Any()) return;
            for (int i = 0; i < _delayeActions.Count; i++)
            {
                // Each task loses the frame time, runs once its delay reaches zero, and is then
                // removed.
                _delayeActions[i].Delay -= Time.deltaTime;
                if (_delayeActions[i].Delay <= 0)
                {
                    _delayeActions[i].Act();
                    _delayeActions.RemoveAt(i);
                }
            }
        }

        public void HidePanel()
        {
            // Fades out in 0.15 s against ShowPanel's 0.33 s fade in; ShowPanel does not bring the
            // rows back.
            GameTween.Alpha0(Bg, 0.15f, DG.Tweening.Ease.OutCubic);
            GameTween.Alpha0(Title, 0.15f, DG.Tweening.Ease.OutCubic);
            for (int i = 0; i < _fieldMax; i++)
            {
                _fields[i].Hide(true);
            }
        }
        public void ShowPanel()
        {
            GameTween.Alpha1(Bg, 0.33f, DG.Tweening.Ease.OutCubic);
            GameTween.Alpha1(Title, 0.33f, DG.Tweening.Ease.OutCubic);
        }

        /// <summary>
        /// An action run once after Delay seconds have counted down.
        /// </summary>
        private class DelayedTask
        {
            public Action Act;
            public float Delay;
        }
    }
}

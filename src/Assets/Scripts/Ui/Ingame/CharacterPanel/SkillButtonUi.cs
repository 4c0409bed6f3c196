/*
 * Reflects one skill's state on a button and swaps the character portrait. Init supplies the
 * skill, and Update does nothing until then; each frame it sets the Animator's "Activated" flag
 * and splits the recharge rate across two fill images. UpdateCharPortrait copies the matching
 * portrait entry's sprite and mask textures into the portrait image and its material.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Ui.Ingame.CharacterPanel
{
    public class SkillButtonUi : MonoBehaviour
    {
        public Image fillLine1;
        public Image fillLine2;
        public Animator anim;

        private SkillBase skill;

        public Image Portrait;
        public Material PortraitActive;
        public PlayerPortraitData[] PortraitDatas = new PlayerPortraitData[4];

        public void Init(SkillBase skill)
        {
            this.skill = skill;
        }

        public void Update()
        {
            if (skill == null)
            {
                return;
            }

            // True in every state except charging or in progress.
            anim.SetBool("Activated",
                skill.state == SkillBase.State.CHARGING ||
                skill.state == SkillBase.State.IN_PROGRESS ? false : true);

            // Each line shows half the rate, so a rate of 1 fills both lines to 0.5.
            fillLine2.fillAmount = skill.rechargeRate / 2f;
            fillLine1.fillAmount = skill.rechargeRate / 2f;
        }
        public void UpdateCharPortrait(EpisodeController.CharacterTypeE type)
        {
            for (int i = 0; i < PortraitDatas.Length; i++)
            {
                // The loop does not break, so if several entries match the last one wins; with no
                // match the portrait stays unchanged.
                if (type == PortraitDatas[i].Type)
                {
                    PlayerPortraitData curPtd = PortraitDatas[i];
                    Portrait.sprite = curPtd.Portrait;
                    PortraitActive.SetTexture("_ImageTex", curPtd.Active.texture);
                    PortraitActive.SetTexture("_BackgroundMaskTex", curPtd.BackMask.texture);
                    PortraitActive.SetTexture("_ForegroundMaskTex", curPtd.FrontMask.texture);
                }
            }
        }
    }
    [Serializable]
    public class PlayerPortraitData
    {
        public Sprite Portrait;
        public Sprite Active;
        public Sprite BackMask;
        public Sprite FrontMask;
        /// <summary>
        /// Defaults to None, so an entry left unset matches only a None request.
        /// </summary>
        public EpisodeController.CharacterTypeE Type = EpisodeController.CharacterTypeE.None;
    }
}

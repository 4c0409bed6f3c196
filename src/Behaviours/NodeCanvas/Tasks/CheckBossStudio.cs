/*
 * A condition that reads the boss's intentions from a BossCustomScript. On init it caches the
 * script found on the HallucinationBoss reached through CustomBosscript. The check returns true
 * for the No option. For WantsToAttack it returns the script's WantstoAttack flag. Any other case
 * returns false.
 */
using Assets.Scripts;
using Assets.Scripts.Audio;
using Assets.Scripts.Entities;
using Assets.Scripts.Levels;
using ComponentScripts;
using Interactables;
using Interactables.Battlefield;
using NodeCanvas.Framework;
using ParadoxNotion.Design;
using Rewired;
using UnityEngine;

namespace NodeCanvas.Tasks.Actions
{
    [Name("Check Studio Boss Intentions")]
    [Category("PartyHard2/BossActions")]

    public class CheckBossStudio : ConditionTask<GraphOwner>
    {

        public BBParameter<ConditionsE> MethodName;
        public BBParameter<StuioScriptObjs> CustomBosscript;
        private BossCustomScript _bossScript;


        /// <summary>
        /// The script is looked up once and cached; later changes to CustomBosscript do not change
        /// which script is read.
        /// </summary>
        protected override string OnInit()
        {

            _bossScript = CustomBosscript.value.DarkDariusController.HallucinationBoss.gameObject.GetComponent<BossCustomScript>();


            return null;
        }

        protected override bool OnCheck()
        {

            //0-No conditions
            if (MethodName.value == ConditionsE.No)
            { return true; }

            // This check comes after No, so the No option passes even without a script set.
            if (CustomBosscript == null)
            { return false; }


            // Check whether the boss wants to attack
            if (MethodName.value == ConditionsE.WantsToAttack)
            {
                if (_bossScript.WantstoAttack)
                { return true; }

                return false;
            }

            return false;

        }



        /// <summary>
        /// Selects which boss flag OnCheck tests; No always passes.
        /// </summary>
        public enum ConditionsE
        {

            No,
            WantsToAttack,

        }


    }
}

/*
 * A per-character status component that holds a cloak flag, which Init resets to false, and an
 * inspector-assigned reference to the character's PredatorComponents effect.
 */
using Assets.Scripts.Characters.Shared.Effects;
using UnityEngine;

namespace Assets.Scripts.Characters.Shared
{
    public class CharacterSpecialStatus : MonoBehaviour
    {

        public bool IsCloacked;
        public PredatorComponents PredatorComp;

        public void Init()
        {
            this.IsCloacked = false;
        }
    }
}

/*
 * Holds serialized settings for one gas effect: emission delay and length, an FSM, lethal and
 * non-lethal damage, and a tint color.
 */
using NodeCanvas.StateMachines;
using NodeCanvas.StateMachines;
using System;
using UnityEngine;

namespace Interactables.Traps.Gas
{
    [Serializable]
    public class GasEffect
    {
        public float emissionDelay;
        public float emissionLength;
        public FSM fsm;
        public int lethalDamage;
        public int nonLethalDamage;
        public Color color;
    }
}

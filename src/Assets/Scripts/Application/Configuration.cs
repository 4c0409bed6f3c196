/*
 * Holds designer-tuned settings as a ScriptableObject asset, grouped into three serializable
 * nested sections: character tuning, sound clip lists, and a list of integration ids. Unity
 * serializes the nested classes, so each group appears as a foldout in the inspector, and the
 * Header attributes label the subsections inside it. The only behavior is GetCharacterHighlight,
 * which turns a highlight type into a material property block carrying the matching color.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Configuration : ScriptableObject
{
    public Characters characters;

    public Integrations integrations;

    public Sounds sounds;

    #region Characters

    [System.Serializable]
    public class Characters
    {
        [Header("Ai")]
        public float sensorCheckDelay;
        public float conditionCheckDelay;
        public bool graphOwnerAutoUpdate;
        public float aiTickDelay;

        [Header("Sensor")]
        public LayerMask sightBlockers;
        public float sightRadius;
        public float guaranteedPlayerSuspectRadius;

        [Header("Movement")]
        public float moveNextDist;
        public float walkSpeed;
        public float walkSpeedRandomRange;
        public float walkFastSpeed;
        public float runSpeed;
        public float runFastSpeed;

        [Header("Effects")]
        public GameObject anihilationPsPrefab;
        public GameObject actorFirePsPrefab;
        public GameObject bloodStrikePsPrefab;
        
        public GameObject censurePrefab;
        public GameObject flamePrefab;
        public float guaranteedLiftedSleepingTime;

        [Header("Highlight")]
        public Color highlightColorNone;
        public Color highlightColorNormal;
        public Color highlightColorSpecial;
        public Color highlightColorAllied;
        public Color highlightColorTarget;

        /// <summary>
        /// The -100 default only seeds newly created assets; a value saved in the asset replaces it
        /// when the asset loads.
        /// </summary>
        [Header("Health")] public int anihilationHp = -100;


        /// <summary>
        /// Allocates a new MaterialPropertyBlock on every call, so each caller gets its own block.
        /// Each of the five highlight types writes its configured color into the shader property
        /// _XrayColor. Any other enum value falls through the switch and returns a block with no
        /// color set.
        /// </summary>
        public MaterialPropertyBlock GetCharacterHighlight(CharacterAnimations.HighlightType highlightType)
        {
            var propertyBlock = new MaterialPropertyBlock();
            
            switch (highlightType)
            {
                case CharacterAnimations.HighlightType.NONE:
                    propertyBlock.SetColor("_XrayColor", highlightColorNone);
                    break;

                case CharacterAnimations.HighlightType.NORMAL:
                    propertyBlock.SetColor("_XrayColor", highlightColorNormal);
                    break;

                case CharacterAnimations.HighlightType.SPECIAL:
                    propertyBlock.SetColor("_XrayColor", highlightColorSpecial);
                    break;

                case CharacterAnimations.HighlightType.ALLIED:
                    propertyBlock.SetColor("_XrayColor", highlightColorAllied);
                    break;

                case CharacterAnimations.HighlightType.TARGET:
                    propertyBlock.SetColor("_XrayColor", highlightColorTarget);
                    break;
            }

            return propertyBlock;
        }

    }

    #endregion

    #region Sounds
    [System.Serializable]
    public class Sounds
    {
        [Header("Male Dance Sounds")]
        public List<AudioClip> maleDanceSounds;
        [Header("Female Dance Sounds")]
        public List<AudioClip> femaleDanceSounds;

        [Header("Male Talk Sounds")]
        public List<AudioClip> maleTalkSounds;
        [Header("Female Talk Sounds")]
        public List<AudioClip> femaleTalkSounds;

        [Header("Male Shock Sounds")]
        public List<AudioClip> maleShockSounds;
        [Header("Female Shock Sounds")]
        public List<AudioClip> femaleShockSounds;

        [Header("Footstep Sounds")]
        public List<AudioClip> footstepSounds;
    }

    #endregion

    #region Integrations

    [System.Serializable]
    public class Integrations
    {
        public List<IntegrationId> activeIntegrations;
    }

    #endregion
}

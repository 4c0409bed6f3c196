/*
 * Stores a lifetime for each decal kind, plus particle density and an acid-cloud spawn chance, in
 * a ScriptableObject whose nested DecalsLife block is edited in the inspector. GetDecalLife maps a
 * decal kind to its lifetime field.
 */
using UnityEngine;

[System.Serializable]
public class DecalsConfig : ScriptableObject
{
    public DecalsLife DecalsLifeData;
    [System.Serializable]
    public class DecalsLife
    {
        [Header("Decals Life")]
        public int OIL_MARKS_LIFE = 100;
        public int BURNOIL_MARKS_LIFE = 10;
        public int WRECKED_FLOOR_LIFE = 10;
        public int TIRES_MARKS_LIFE = 10;
        public int ACID_MARKS_LIFE = 200;
        public int FIRE_MARKS_LIFE = 10;
        public int WATER_MARKS_LIFE = 10;        
        public int ELECTROWATER_MARKS_LIFE = 10;
        public int BURNINGACID_MARKS_LIFE = 10;
        public int ACIDCLOUD_MARKS_LIFE = 10;
        public float PARTICLES_DENSITY = 1.5f;
        public float ACID_CLOUD_CHANCE_TO_SPAWN = 1.0f;

        /// <summary>
        /// Walks an if-chain over the decal kind. Fire and BurningOil share BURNOIL_MARKS_LIFE.
        /// With the defaults, Oil gives 100, Acid 200 and Fire 10, while No gives 0 and any kind
        /// not in the chain gives 1.
        /// </summary>
        public int GetDecalLife(DecalFXObj.DecalE element)
        {

            if (element == DecalFXObj.DecalE.No)
                return 0;
            else if (element == DecalFXObj.DecalE.Fire || element == DecalFXObj.DecalE.BurningOil)
                return BURNOIL_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.Oil)
                return OIL_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.Tire)
                return TIRES_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.Acid)
                return ACID_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.Water)
                return WATER_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.BurningAcid)
                return BURNINGACID_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.AcidCloud)
                return ACIDCLOUD_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.ElectricWater)
                return ELECTROWATER_MARKS_LIFE;
            else if (element == DecalFXObj.DecalE.FloorWreck)
                return WRECKED_FLOOR_LIFE;
            else
                return 1;
        }
    }

}

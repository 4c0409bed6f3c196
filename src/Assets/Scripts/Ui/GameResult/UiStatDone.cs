/*
 * Shows one reward item with its icon and particle effects. SetData finds the item prefab by name,
 * takes iconSprite from its Item component, activates the object, fades the icon in and starts
 * both particle systems; Hide fades the icon out, stops the effects and deactivates the object.
 */
using UnityEngine;

namespace Assets.Scripts.Ui.GameResult
{
    using global::Interactables.Containers;
    using global::Interactables.Items.Base;
    using UnityEngine.UI;
    

    public class DoneStatItem : MonoBehaviour
    {
        // GameObject References
        public Image Icon;
        public GameObject Effect;
        public ParticleSystem Blue;
        public ParticleSystem Pink;
        public GameObject Prefab;

        public void Hide()
        {
            GameTween.Alpha0(Icon, 0.15f, DG.Tweening.Ease.OutCubic);
            Blue.Stop();
            Pink.Stop();
            Effect.SetActive(false);
            gameObject.SetActive(false);
        }

        public void SetData(string itemName)
        {
            Prefab = LevelItemChest.GetPrefabByStringItemPrefab(itemName);
            Icon.sprite = Prefab.GetComponent<Item>().iconSprite;
            gameObject.SetActive(true);

            GameTween.Alpha1(Icon, 0.15f, DG.Tweening.Ease.OutCubic);
            Effect.SetActive(true);
            Blue.Play();
            Pink.Play();
        }
    }
}

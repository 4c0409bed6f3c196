/*
 * Preloads every sprite in the four key-prompt Resources folders into one dictionary at Awake.
 * Each key is the folder path plus the sprite name, for example "Ui/KeyPrompts/PS/" + name.
 * GetSpriteByPath returns the matching sprite, or the "None" sprite when the key is absent.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ui
{
    public class DynamicPropmtImageCache : MonoBehaviour
    {
        string keyboardIconPath = "Ui/KeyPrompts/KEYBOARD/";
        string xboxIconPath = "Ui/KeyPrompts/XBOX/";
        string psIconPath = "Ui/KeyPrompts/PS/";
        string mouseIconPath = "Ui/KeyPrompts/MOUSE/";
        private Sprite noneImage;

        private Dictionary<string, Sprite> pool = new Dictionary<string, Sprite>();

        private void Awake()
        {
            RetrieveAllSprites();
        }

        private void RetrieveAllSprites()
        {
            NoneImageLoad();
            RetrieveKeyboard();
            RetrieveXbox();
            RetrievePS4();
            RetrieveMOUSE();
        }

        private void NoneImageLoad()
        {
            if (noneImage == null)
            {
                noneImage = Resources.Load<Sprite>("Ui/KeyPrompts/None");
            }
        }

        private void RetrievePS4()
        {
            RetrieveInternal(psIconPath);
        }

        private void RetrieveMOUSE()
        {
            RetrieveInternal(mouseIconPath);
        }
        
        private void RetrieveXbox()
        {
            RetrieveInternal(xboxIconPath);
        }

        private void RetrieveKeyboard()
        {
            RetrieveInternal(keyboardIconPath);
        }

        private void RetrieveInternal(string path)
        {
            var keyboardIcons = Resources.LoadAll<Sprite>(path);
            foreach (var icon in keyboardIcons)
            {
                // Dictionary.Add throws ArgumentException if two loaded sprites in one folder
                // share a name.
                pool.Add(path + icon.name, icon);
            }
        }

        public Sprite GetSpriteByPath(string path)
        {
            if (pool.ContainsKey(path))
            {
                return pool[path];
            }
            return noneImage;
        }

        public Sprite GetNoneImage()
        {
            return noneImage;
        }
    }
}

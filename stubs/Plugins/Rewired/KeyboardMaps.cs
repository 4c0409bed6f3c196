// Stand-in of Rewired's keyboard bindings by KeyCode (ActionElementMap.keyCode, ControllerMap.ReplaceElementMap): a key element is named after its KeyCode.
using System;
using UnityEngine;

namespace Rewired
{
    public static class KeyboardMaps
    {
        extension(ActionElementMap map)
        {
            // The bound key, read from the element name ("Left Shift" is LeftShift); None when the element is no key.
            public KeyCode keyCode
            {
                get
                {
                    string name = map.elementIdentifierName == null ? "" : map.elementIdentifierName.Replace(" ", "");
                    return Enum.TryParse(name, true, out KeyCode key) && Enum.IsDefined(typeof(KeyCode), key) && !char.IsDigit(name[0]) ? key : KeyCode.None;
                }
            }
        }

        extension(ControllerMap map)
        {
            // Binds the element map with that id to another action, pole and key; false when the map holds no such element map.
            public bool ReplaceElementMap(int elementMapId, int actionId, Pole axisContribution, KeyCode keyCode)
            {
                ActionElementMap element = map.GetElementMap(elementMapId);
                if (element == null)
                {
                    return false;
                }
                element.actionId = actionId;
                element.axisContribution = axisContribution;
                element.elementIdentifierName = keyCode.ToString();
                return true;
            }
        }
    }
}

/*
 * Transport entry point with an optional door and a type that entrance lookups filter on.
 */
using UnityEngine;

namespace Assets.Scripts.Lib.Transport
{
public class TransportCharacterEntrance : MonoBehaviour {

    public TransportDoor door;

    public enum EntranceTypeE
    {
        All,
        DropBody
    }

    public EntranceTypeE entranceType;
}
}

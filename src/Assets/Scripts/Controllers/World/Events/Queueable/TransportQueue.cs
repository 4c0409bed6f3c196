/*
 * Tracks parking and helicopter slots, each free while it holds no transport, plus entrance and
 * exit transforms.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Lib.Transport;
public class TransportQueue : MonoBehaviour
{
    [System.Serializable]
    public class ParkingSlot
    {
        public Transform position;

        [ReadOnly]
        public TransportBase transport;

        public bool IsFree()
        {
            return transport == null;
        }
    }

    public List<ParkingSlot> parkingSlots = new List<ParkingSlot>();
    public List<ParkingSlot> helicopterSlots = new List<ParkingSlot>();
    public Transform entrance;
    public Transform exit;
    public Transform entranceHelicopter;

    public void Init()
    {

    }

    /// <summary>
    /// Keeps only free parkingSlots and sorts them by a random key drawn once per slot, so any free
    /// slot may be picked; gives null when none is free, and helicopterSlots are never searched.
    /// </summary>
    public ParkingSlot GetFreeParkingSlot()
    {
        return parkingSlots.Where(ps => ps.IsFree()).OrderBy(x => Random.value).FirstOrDefault();
    }

    public bool IsCanLeave(TransportBase transport)
    {
        return true;
    }

}

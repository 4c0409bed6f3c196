/*
 * Keeps one callback per GameObject, and for each sound calls every listener whose position lies
 * within force units of the source. On first access the instance is found through the object named
 * _GameSoundManager, the name Awake gives itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameSoundManager : MonoBehaviour
{
   public delegate void OnSoundHeard(GameObject soundSource);

   static private GameSoundManager _instance;
   private Dictionary<GameObject, OnSoundHeard> listeners = new Dictionary<GameObject, OnSoundHeard>();

   static public GameSoundManager instance
   {
      get
      {
         if (_instance == null)
         {
            _instance = GameObject.Find("_GameSoundManager").GetComponent<GameSoundManager>();
         }
         return _instance;
      }

      private set { _instance = value; }
   }

   private static void ResetSingleton()
   {
      _instance = null;
   }

   public void Awake()
   {
      name = "_GameSoundManager";
   }

   #region listeners
   public void Subscribe(GameObject go, OnSoundHeard callback)
   {
      // Assigning by index replaces an earlier callback for the same object instead of throwing.
      listeners[go] = callback;
   }

   public void UnSubscribe(GameObject go)
   {
      listeners.Remove(go);
   }

   public void ProduceSound(GameObject go, float force)
   {
      foreach (var listener in listeners)
      {
         // Force works as a straight-line radius, so a listener 5 units away hears force 10 but
         // not force 4.
         if (Vector3.Distance(listener.Key.transform.position, go.transform.position) <= force)
         {
            listener.Value(go);
         }
      }
   }
   #endregion
}

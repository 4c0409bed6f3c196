/*
 * Instance creates a host object with a controller on first use when none exists, and Awake makes
 * the most recently awakened controller the instance. Emmit takes or creates an object, activates
 * it, plays its particle systems and records its end time in the active list. Update releases
 * entries whose time is over or whose object is gone, and StopAll releases them all at once. A
 * released object is stopped, reparented under the controller, deactivated and pushed onto the
 * stack for its id.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Misc.EmmiterPool
{
    // Plays one-shot effects by id: takes a free instance of the effect's prefab ("Effects/pref_<id>") from its pool,
    // places it at (or attaches it to) a target, and returns it to the pool when its life time is over.
    public class EmmiterPoolController : MonoBehaviour
    {
        public const string PREFAB_PATH = "Effects/pref_";

        public enum EmmiterPoolE
        {
            Anihilation,
            BloodFront,
            BloodStrike,
            BoomBoxDestroy,
            ChestOpen,
            Dust,
            ShokerSparks
        }

        /// <summary>
        /// An object on loan: which pool it goes back to, and when.
        /// </summary>
        private class Emmiter
        {
            public EmmiterPoolE id;
            public GameObject go;
            public float endTime;
        }

        private static EmmiterPoolController instance;

        /// <summary>
        /// Free objects per effect id. A stack means the most recently released object is reused
        /// first.
        /// </summary>
        private readonly Dictionary<EmmiterPoolE, Stack<GameObject>> pool = new Dictionary<EmmiterPoolE, Stack<GameObject>>();
        private readonly List<Emmiter> active = new List<Emmiter>();

        public static EmmiterPoolController Instance
        {
            get
            {
                if (instance == null)
                {
                    // Creating a host when none exists means callers of Instance never get null.
                    instance = new GameObject("_EmmiterPool").AddComponent<EmmiterPoolController>();
                }
                return instance;
            }
        }

        void Awake()
        {
            // A later controller replaces an earlier one as the instance. The earlier one still
            // runs its own lists.
            instance = this;
        }

        public GameObject Emmit(EmmiterPoolE id, Transform target, bool attach = false, float lifeTime = 5f)
        {
            // The target's position is read once. Without attach, the effect does not follow the
            // target afterwards.
            var go = Emmit(id, target.position, lifeTime);
            go.transform.rotation = target.rotation;
            if (attach)
            {
                // worldPositionStays keeps the effect where it was placed. Release later moves it
                // back under the controller.
                go.transform.SetParent(target, true);
            }
            return go;
        }

        public GameObject Emmit(EmmiterPoolE id, Vector3 position, float lifeTime)
        {
            var go = Take(id);
            go.transform.position = position;
            go.SetActive(true);
            foreach (var ps in go.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Play();
            }
            // For example, lifeTime 5 at Time.time 12 gives endTime 17, and Update releases the
            // object on the first frame at or past 17.
            active.Add(new Emmiter { id = id, go = go, endTime = Time.time + lifeTime });
            return go;
        }

        private GameObject Take(EmmiterPoolE id)
        {
            Stack<GameObject> free;
            if (pool.TryGetValue(id, out free))
            {
                while (free.Count > 0)
                {
                    var pooled = free.Pop();
                    // Objects destroyed while they were pooled are popped and discarded until a
                    // live one turns up or the stack is empty.
                    if (pooled != null) return pooled;
                }
            }

            // The enum name forms the path, so Dust loads Effects/pref_Dust. If no such resource
            // exists, an empty GameObject is created instead, so Emmit always gets an object.
            var prefab = Resources.Load<GameObject>(PREFAB_PATH + id);
            var go = prefab != null ? Instantiate(prefab) : new GameObject(PREFAB_PATH + id);
            go.name = "Emmiter_" + id;
            return go;
        }

        private void Release(Emmiter emmiter)
        {
            if (emmiter.go == null) return;

            foreach (var ps in emmiter.go.GetComponentsInChildren<ParticleSystem>())
            {
                ps.Stop();
            }
            // Moving the object back under the controller detaches it from any target it was
            // attached to.
            emmiter.go.transform.SetParent(transform, false);
            emmiter.go.SetActive(false);

            Stack<GameObject> free;
            if (!pool.TryGetValue(emmiter.id, out free))
            {
                free = new Stack<GameObject>();
                pool[emmiter.id] = free;
            }
            free.Push(emmiter.go);
        }

        void Update()
        {
            // Iterating backwards keeps RemoveAt from skipping the next entry.
            for (int i = active.Count - 1; i >= 0; i--)
            {
                // An object destroyed elsewhere is dropped from the list; Release returns early
                // for it.
                if (active[i].go == null || Time.time >= active[i].endTime)
                {
                    Release(active[i]);
                    active.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Release runs for every entry first, and the list is cleared afterwards rather than
        /// inside the loop.
        /// </summary>
        public void StopAll()
        {
            foreach (var emmiter in active)
            {
                Release(emmiter);
            }
            active.Clear();
        }
    }
}

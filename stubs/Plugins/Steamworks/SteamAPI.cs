// Stand-in of Steamworks.NET's SteamAPI and callbacks: a local Steam session whose callbacks are delivered by RunCallbacks.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public enum EResult
    {
        k_EResultOK = 1,
        k_EResultFail = 2
    }

    public struct UserStatsReceived_t
    {
        public ulong m_nGameID;
        public EResult m_eResult;
    }

    public static class SteamAPI
    {
        static readonly Queue<Action> s_Pending = new Queue<Action>();

        internal static bool s_Initialized;

        public static bool Init()
        {
            // Init always succeeds here; Steamworks returns false when, for example, the Steam
            // client is not running.
            s_Initialized = true;
            return true;
        }

        public static void Shutdown()
        {
            s_Initialized = false;
            lock (s_Pending) s_Pending.Clear();
        }

        public static void RunCallbacks()
        {
            while (true)
            {
                Action next;
                lock (s_Pending)
                {
                    if (s_Pending.Count == 0) return;
                    next = s_Pending.Dequeue();
                }
                next();
            }
        }

        internal static void Post<T>(T param)
        {
            lock (s_Pending) s_Pending.Enqueue(() => Callback<T>.Dispatch(param));
        }
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        static readonly List<Callback<T>> s_Registered = new List<Callback<T>>();
        readonly DispatchDelegate m_Func;

        Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            var cb = new Callback<T>(func);
            lock (s_Registered) s_Registered.Add(cb);
            return cb;
        }

        public void Unregister()
        {
            lock (s_Registered) s_Registered.Remove(this);
        }

        internal static void Dispatch(T param)
        {
            Callback<T>[] all;
            lock (s_Registered) all = s_Registered.ToArray();
            foreach (Callback<T> cb in all) cb.m_Func(param);
        }
    }
}

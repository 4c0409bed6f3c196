/*
 * Plays the door's open and close animations in coroutines and runs callbacks, keyed by string,
 * when a matching open or close completes. Callers register with OnOpen or OnClose, then call Open
 * or Close with the same key; each callback runs once and is then removed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Lib.Transport
{
    public class TransportDoor : MonoBehaviour
    {
        Animation anim;
        public bool isOpen;

        Dictionary<string, Action> _onOpenDic = new Dictionary<string, Action>();
        Dictionary<string, Action> _onCloseDic = new Dictionary<string, Action>();

        public void Awake()
        {
            anim = GetComponent<Animation>();
        }

        public void Open(string key)
        {
            StartCoroutine(OpenProcess(key));
        }
        /// <summary>
        /// A key already registered is kept and the new action dropped, unlike OnClose.
        /// </summary>
        public void OnOpen(string key, Action act)
        {
            if (!_onOpenDic.ContainsKey(key))
            {
                _onOpenDic.Add(key, act);
            }
        }
        IEnumerator OpenProcess(string key)
        {
            // An open door skips the animation but still marks itself open and runs the callback
            // at once.
            if (!isOpen)
            {
                anim.Play("open");
                yield return new WaitWhile(() => anim.isPlaying);
            }

            // isOpen changes only after the animation, so it reads false while the door is
            // opening.
            isOpen = true;
            InvokeOpen(key);
        }
        void InvokeOpen(string key)
        {
            Action act = null;

            if (_onOpenDic.TryGetValue(key, out act))
            {
                Debug.Log("Invoke Open Door");
                act();
                _onOpenDic.Remove(key);
            }
        }

        public void Close(string key, float delay)
        {
            StartCoroutine(CloseProcess(key, delay));
        }
        public void Close(string key)
        {
            StartCoroutine(CloseProcess(key, 0f));
        }
        public void OnClose(string key, Action act)
        {
            // Dictionary.Add throws if the key is already registered.
            _onCloseDic.Add(key, act);
        }
        IEnumerator CloseProcess(string key, float delay)
        {
            // The delay applies only to an open door; a closed door runs its callback without
            // waiting.
            if (isOpen) {
                yield return new WaitForSeconds(delay);

                anim.Play("close");
                yield return new WaitWhile(() => anim.isPlaying);
            }

            isOpen = false;

            InvokeClose(key);
        }
        void InvokeClose(string key)
        {
            Action act = null;

            if (_onCloseDic.TryGetValue(key, out act))
            {
                act();
                _onCloseDic.Remove(key);
            }
        }
    }
}

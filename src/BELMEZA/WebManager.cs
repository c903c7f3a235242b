/*
 * Loads remote images and JSON through Unity's WWW class, run as coroutines on the instance that
 * Awake last registered for getInst. loadURLImg starts a coroutine that waits for the download and
 * hands the texture to a FairyGUI loader callback. httpGet gives its callback JSON parsed from the
 * data field in the same call, while httpFun fetches a URL, logs the body and parses it.
 */
using FairyGUI;
using LitJson;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace BELMEZA
{
    public class WebManager : MonoBehaviour
    {
        public delegate void EventCallback(JsonData data);

        /// <summary>
        /// Set in Awake, so getInst returns null until a WebManager has woken, and a later instance
        /// replaces the earlier one.
        /// </summary>
        private static WebManager _inst;

        public string data = "";

        private void Awake()
        {
            _inst = this;
            // The screen never dims or locks while this object exists.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        public static WebManager getInst()
        {
            return _inst;
        }

        public void loadURLImg(string url, GLoader.BeginLoad finishFun)
        {
            Debug.Log(url);
            Debug.Log(finishFun);
            base.StartCoroutine(this.loadImg(url, finishFun));
        }

        private IEnumerator loadImg(string url, GLoader.BeginLoad finishFun)
        {
            Debug.Log("aaaaaaaaaaaaaaaa");

            WWW www = new WWW(url);

            Debug.Log("bbbbbbbbbbbbbbbb");

            // Yielding the WWW object suspends the coroutine until the request ends, whether it
            // succeeded or failed.
            yield return www;
            Debug.Log("cccccccccccccccc");
            if (www.error != null)
            {
                Debug.Log("eeeeeeeeeeeeeeeeeeee");
                Debug.Log(www.error);
            }
            // On error finishFun is not called, as httpFun skips its callback.
            else if (www.isDone)
            {
                Debug.Log("ddddddddddddddddd");

                finishFun(www.texture);
            }
        }

        public void httpGet(string url, WebManager.EventCallback callback)
        {
            callback(JsonMapper.ToObject(data));
        }

        private IEnumerator httpFun(string url, WebManager.EventCallback callback)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.error != null)
            {
                yield break;
            }

            Debug.Log(" url:" + url + " - data:" + www.text);
            callback(JsonMapper.ToObject(www.text));
        }
    }
}

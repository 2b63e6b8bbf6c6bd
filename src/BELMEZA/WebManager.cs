/*
 * Fetches images and JSON over HTTP from coroutines run on the one WebManager instance, which
 * Awake stores as the static instance that getInst returns. Each request yields until its WWW
 * download finishes, then calls the caller's delegate with the texture or the parsed JsonData, or
 * with null when the download reports an error.
 */
using System.Collections;
using UnityEngine;
using LitJson;
using UnityEngine.Networking;

namespace BELMEZA
{
    public class WebManager:MonoBehaviour
    {


        private static WebManager _inst;

        void Awake()
        {
            // getInst returns null until this Awake has run, so callers must not fetch before the
            // component wakes; a later Awake replaces the stored instance.
            _inst = this;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        public static WebManager getInst()
        {
            return _inst;
        }

        public void loadURLImg(string url,FairyGUI.GLoader.BeginLoad finishFun)
        {
            UnityEngine.Debug.Log(url);
            UnityEngine.Debug.Log(finishFun);
            StartCoroutine(loadImg(url, finishFun));  
        }

        IEnumerator loadImg(string url, FairyGUI.GLoader.BeginLoad finishFun)
        {
            UnityEngine.Debug.Log("aaaaaaaaaaaaaaaa");
            
             using WWW www = new WWW(url);
            UnityEngine.Debug.Log("bbbbbbbbbbbbbbbb");
            // Resumes on a later frame once the download ends, so finishFun runs inside this
            // coroutine after loadURLImg has already returned.
            yield return www;
            UnityEngine.Debug.Log("cccccccccccccccc");
            if (www.error != null)
            {
                UnityEngine.Debug.Log("eeeeeeeeeeeeeeeeeeee");
                UnityEngine.Debug.Log(www.error);
                finishFun(null);
            }
            else if (www.isDone)
            {
                UnityEngine.Debug.Log("ddddddddddddddddd");

                finishFun(www.texture);
                
       

            }
        }

        public delegate void EventCallback(JsonData data);

        public void httpGet(string url, EventCallback callback)
        {
            StartCoroutine(httpFun(url, callback));
        }

        IEnumerator httpFun(string url, EventCallback callback)
        {
            using WWW www = new WWW(url);


            yield return www;

            if (www.error != null)
            {
                // A failed request hands on null, so callers learn of it.
                callback(null);
                yield break;
            }
            callback(JsonMapper.ToObject(www.text));

        }
    }
}

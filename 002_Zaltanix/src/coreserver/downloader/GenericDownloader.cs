using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace zaltanix.coreserver.downloader
{
    /// <summary>
    /// Downloads texts on coroutines, retrying a failed download after a wait.
    /// </summary>
    public class GenericDownloader : MonoBehaviour, IGenericDownloader
    {
        private readonly List<Coroutine> _downloads = new List<Coroutine>();
        private bool _running;

        public void InitEngine()
        {
            _running = true;
        }

        public void StopEngine()
        {
            _running = false;
            foreach (Coroutine download in _downloads)
                StopCoroutine(download);
            _downloads.Clear();
        }

        public void DownloadText(string url, int retries, float seconds, Action<string> onOk, Action<int> onFail)
        {
            if (!_running)
                InitEngine();
            _downloads.Add(StartCoroutine(Download(url, retries, seconds, onOk, onFail)));
        }

        private IEnumerator Download(string url, int retries, float seconds, Action<string> onOk, Action<int> onFail)
        {
            for (int attempt = 0; ; attempt++)
            {
                UnityWebRequest request = UnityWebRequest.Get(url);
                yield return request.SendWebRequest();

                if (!request.isNetworkError && !request.isHttpError)
                {
                    onOk(request.downloadHandler.text);
                    yield break;
                }
                if (attempt >= retries)
                {
                    onFail(request.isHttpError ? (int) request.responseCode : ErrorCodes.ConnectionError);
                    yield break;
                }
                yield return new WaitForSeconds(seconds);
            }
        }
    }
}

/*
 * Task that refreshes asset bundles for the configured platform once Unity's cache is ready.
 * Bundle keys ending in the platform name are sorted by priority. Each bundle whose hash stored in
 * PlayerPrefs differs from its model is downloaded, and its asset names are mapped to the bundle
 * name in PlayerPrefs. The bundle is then unloaded and its hash saved. Failed downloads show the
 * error and are skipped without saving the hash, so they are tried again on a later run.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Messaging;
using zaltanix.taskmanager;
using zaltanix.corebase;
using zaltanix.game.ui;
using UnityEngine;
using UnityEngine.Networking;
using Zenject;

namespace zaltanix.kernel
{

	public class TaskLoadBundles : Task
	{
		public SplashScreen splashScreen;
        [Inject] IGameStaticModel gameModel;

        [Inject] IMessageBus bus;

		string platform = "android";

		protected override void DoStart()
		{
			StartCoroutine(DownloadBundles());
		}

		IEnumerator DownloadBundles()
		{
			while(!Caching.ready)
				yield return null;

			List<BundleModel> bundles = new List<BundleModel>();

            foreach(var key in gameModel.Bundles)
			{
			    string keyLower = key.ToLower();

                if(keyLower.EndsWith(platform))
                {
                    BundleModel model = gameModel.GetBundleModel(key);
                    bundles.Add(model);
                }
			}

			// Ascending priority: priorities 1 and 3 give -2, so the bundle with priority 1 is
			// handled first.
			bundles.Sort((BundleModel x, BundleModel y) => { return x.priority - y.priority; });

			foreach(var model in bundles)
			{
				var isSameVersion = PlayerPrefs.GetString(model.name, string.Empty).Equals(model.hash);

				if(!isSameVersion)
				{
					UnityWebRequest request;
					// A URL containing "local" is replaced by a file path under the project's
					// Bundles build folder.
					if(model.URL.ToLower().Contains("local"))
					{
						string url = "file:///" + Application.dataPath + "/Bundles/Build/Android/" + model.name;
						request = UnityWebRequestAssetBundle.GetAssetBundle(url, model.HASH, model.CRC);    
					}
					else
					{
						request = UnityWebRequestAssetBundle.GetAssetBundle(model.URL, model.HASH, model.CRC);    
					}
					
					yield return request.Send();

					if(request.isNetworkError || request.isHttpError)
					{
						splashScreen.downloadingText.text = "Error " + request.error;
						continue;
					}
					
					var bundle = ((DownloadHandlerAssetBundle)request.downloadHandler).assetBundle;

					var assets = bundle.GetAllAssetNames();

					foreach(var assetPath in assets)
					{
						var split = assetPath.Split(new char[]{'/'});
						var assetName = split[split.Length - 1];
						// Keeps the file name without its extension, so "a/b/icon.png" gives
						// "icon"; a name with no dot makes Substring throw.
						var name = assetName.Substring(0, assetName.LastIndexOf('.'));
						PlayerPrefs.SetString(name, model.name);
					}

					// Passing false unloads the bundle data but leaves objects already loaded from
					// it.
					bundle.Unload(false);
					PlayerPrefs.SetString(model.name, model.hash);
				}
			}
			
			Complete();
		}

		IEnumerator UpdateProgress(string bundleName, UnityWebRequest request)
		{
			while(!request.isDone)
			{
				splashScreen.downloadingText.text = "Downloading: " + bundleName + " : " + request.downloadedBytes;
				yield return null;
			}
		}
	}

}

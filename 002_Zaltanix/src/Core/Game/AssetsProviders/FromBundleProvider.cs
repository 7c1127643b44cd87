using System;
using System.Collections.Generic;
using UnityEngine;
using Zaltanix.Messaging;
using Zaltanix.Core.Game.Kernel.Event;
using zaltanix.corebase;
using UnityEngine.Networking;

namespace Zaltanix.Core.Game.AssetsProviders
{
	internal class FromBundleProvider : AssetProvider
	{
        IMessageBus bus;
        IGameStaticModel gameModel;
        Dictionary<string, BundleData> openedBundles = new Dictionary<string, BundleData>();
		List<string> toCleanOnExitSceneBundles = new List<string>();

		public FromBundleProvider(AssetProvider next, IMessageBus bus, IGameStaticModel gameModel ) :
			base(next)
		{
            this.bus = bus;
            bus.Subscribe<ExitSceneEvent>(OnExitScene);
            this.gameModel = gameModel;
		}

        void OnExitScene(IMessageBusEvent obj)
        {
			foreach (string item in toCleanOnExitSceneBundles)
            {
                UnloadResource(item);
            }

            toCleanOnExitSceneBundles.Clear();
        }

		public override T ProvideResourceByName<T> (string resourceName, bool closeBundle, CleanType cleanType)
		{
            string lname = resourceName.ToLower();
            T asset = TryResolveResource<T>(lname, closeBundle);

            if (asset == null && nextProvider != null)
            {
                return nextProvider.ProvideResourceByName<T>(resourceName, closeBundle, cleanType);
            }

			if (cleanType == CleanType.ON_EXIT_SCENE)
            {
                toCleanOnExitSceneBundles.Add(lname);
            }

            return asset;
        }

        private T TryResolveResource<T>(string resourceName, bool closeBundle) where T : UnityEngine.Object
        {
            T asset;
			string bundleName = PlayerPrefs.GetString(resourceName, string.Empty);

			if (openedBundles.ContainsKey(bundleName))
			{
				var bData = openedBundles[bundleName];
				bData.assetsCount++;
				asset = bData.bundle.LoadAsset<T>(resourceName);
			}
			else
			{
				var bData = OpenBundle(resourceName);
                if (bData == null)
                {
                    return default(T);
                }

				asset = bData.bundle.LoadAsset<T>(resourceName);

				if (asset != null)
                {
                    if (closeBundle)
					{
						bData.bundle.Unload(false);
                    }
                    else
					{
						bData.assetsCount++;
						openedBundles.Add(bundleName, bData);
					}
				}
			}

            return asset;
        }

        private BundleData OpenBundle(string resourceName)
        {
			BundleData bData = null;
			AssetBundle bundle = null;
			string bundleName = PlayerPrefs.GetString(resourceName, string.Empty);
			
			if (openedBundles.ContainsKey(bundleName))
			{
				return openedBundles[bundleName];
			}

			if (!bundleName.Equals(string.Empty))
			{
                BundleModel model = gameModel.GetBundleModel(bundleName);
                UnityWebRequest www = UnityWebRequestAssetBundle.GetAssetBundle(model.URL,model.HASH,model.CRC);
                AsyncOperation ao = www.SendWebRequest();

                while (!ao.isDone)
                {
                }

                bundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
                if (bundle == null)
                {
                    return null;
                }
				bData = new BundleData() { bundle = bundle, assetsCount = 0 };
            }

            return bData;
        }

		public override bool UnloadResource(string name)
        {
			name = name.ToLower();
            if(name.Contains("(clone)"))
            {
                name = name.Substring(0, name.IndexOf("(clone)"));
            }

            string bundleName = PlayerPrefs.GetString(name, string.Empty);
            if (!openedBundles.ContainsKey(bundleName))
            {
				if (nextProvider == null)
				{
					return false;
				}

				return nextProvider.UnloadResource(name);
			}

			var bData = openedBundles[bundleName];
            bData.assetsCount--;
			
			if (bData.assetsCount <= 0)
            {
                bData.bundle.Unload(true);
                openedBundles.Remove(bundleName);
            }
			
            return true;
        }

		public override void Dispose()
		{
			foreach (var bData in openedBundles.Values)
			{
			    bData.bundle.Unload(true);
			}

			bus.UnSubscribe<ExitSceneEvent>(OnExitScene);
            openedBundles.Clear();
            openedBundles = null;
		}

        private class BundleData
        {
			public AssetBundle bundle;
			public int assetsCount;
        }
	}
}

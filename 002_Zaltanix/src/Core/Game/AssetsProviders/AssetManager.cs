using Zaltanix.Messaging;
using System;
using UnityEngine;
using UnityEngine.U2D;
using System.Collections.Generic;

namespace Zaltanix.Core.Game.AssetsProviders
{
    public class AssetManager :  IAssetProvider, System.IDisposable, IProvideFromAtlas
    {
        private IMessageBus bus;
        private zaltanix.corebase.IGameStaticModel staticModel;

		private AssetProvider nextProvider;

        private FromResourcesFolderProvider resourcesProvider;
		private FromBundleProvider bundleProvider;
        private FromAtlasProvider atlasProvider;
        private FromUnityNewAtlasSystemProvider newSystemAtlasProvider;


        [Zenject.Inject]
        public AssetManager(IMessageBus bus, zaltanix.corebase.IGameStaticModel staticModel, CustomAtlasSettings atlasSettings)
        {
            this.bus = bus;

			resourcesProvider = new FromResourcesFolderProvider(null);
            Atlas atlas = resourcesProvider.ProvideResourceByName<Atlas>("SpriteAtlas", false, CleanType.MANUAL);

			bundleProvider = new FromBundleProvider(null, bus, staticModel);


            if (atlas != null)
            {
                atlas.Setup();

                atlasProvider = new FromAtlasProvider(resourcesProvider, atlas);

                List<SpriteAtlas> atlases = CreateAtlases(atlasSettings);
                newSystemAtlasProvider = new FromUnityNewAtlasSystemProvider(null, atlases);
				newSystemAtlasProvider.NextProvider = atlasProvider;

                bundleProvider.NextProvider = newSystemAtlasProvider;
            }
            else
            {
                List<SpriteAtlas> atlases = CreateAtlases(atlasSettings);
				newSystemAtlasProvider = new FromUnityNewAtlasSystemProvider(resourcesProvider, atlases);
                bundleProvider.NextProvider = newSystemAtlasProvider;

                Debug.LogError("#AssetManager# Atlas is not created!");
            }

			nextProvider = bundleProvider;
            this.staticModel = staticModel;
        }

        public List<SpriteAtlas> CreateAtlases(CustomAtlasSettings settings)
        {
            List<SpriteAtlas> atlases = new List<SpriteAtlas>();
            if(settings == null)
            {
                return atlases;
            }

            if (settings.Atlases == null)
            {
                return atlases;
            }

            if (settings.Atlases.BundleAtlasesNames == null)
            {
                return atlases;
            }

            foreach (var bundleName in settings.Atlases.BundleAtlasesNames)
            {
                SpriteAtlas spriteAtlas = bundleProvider.ProvideResourceByName<SpriteAtlas>(bundleName, false, CleanType.MANUAL);
                if (spriteAtlas != null)
                {
                    atlases.Add(spriteAtlas);
                }
            }

            return atlases;
        }

        public Sprite ProvideSpriteFromAtlasByName(string name)
        {
            if(atlasProvider == null)
            {
                Debug.LogError("#AssetManager# Atlas is not created!");
                return null;
            }

            Sprite sprite = atlasProvider.ProvideResourceByName<Sprite>(name, false, CleanType.MANUAL);

            return sprite;
        }

        public T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object
        {
            return nextProvider.ProvideResourceByName<T>(name, closeBundle, cleanType);
        }

        public bool UnloadResource(string name)
        {
            return nextProvider.UnloadResource(name);
        }

        public void Dispose()
        {
            resourcesProvider.Dispose();
            bundleProvider.Dispose();

            nextProvider = null;

            resourcesProvider = null;
            bundleProvider = null;
        }

    }
}

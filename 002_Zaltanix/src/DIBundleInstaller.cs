/*
 * Binds the asset provider interface to one shared AssetManager instance, which is created as soon
 * as the container starts.
 */
using Zaltanix.Core.Game.AssetsProviders;
using Zaltanix.Core.Game.Bundles;
using UnityEngine;
using Zenject;

// ReSharper disable once CheckNamespace
public class DIBundleInstaller : MonoInstaller
{
    public override void InstallBindings()
    {
        Container.Bind<IAssetProvider>().To<AssetManager>().AsSingle().NonLazy();
    }


}

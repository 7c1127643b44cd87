/*
 * Zenject installer that binds the inspector-assigned IronSource settings asset and the video ad
 * system as single instances, so fields marked [Inject] for these types receive them.
 */
using zaltanix.video;
using UnityEngine;
using Zenject;

public class DIVideoAdInstaller : MonoInstaller
{
    public IronSourceSettings IronSourceSettings;

    public VideoAdSystem videoAdSystem;

    public override void InstallBindings()
    {
        Container.Bind<IronSourceSettings>()
            .FromInstance(IronSourceSettings)
            .AsSingle();

        Container.Bind<VideoAdSystem>()
            .FromInstance(videoAdSystem)
            .AsSingle();
    }
}

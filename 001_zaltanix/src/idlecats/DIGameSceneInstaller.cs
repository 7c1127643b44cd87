/*
 * Registers the scene's systems with the Zenject container. The GameController comes from the
 * inspector field, most systems are single per scene, and the Call classes are transient, so each
 * resolve builds a new one.
 */
using Zaltanix.Airport;

namespace zaltanix.idlecats
{
    using UnityEngine;
    using Zenject;


    public class DIGameSceneInstaller : MonoInstaller
    {
        public GameController gameController;


        public override void InstallBindings()
        {
            Container.Bind<GameController>().FromInstance(gameController).AsSingle();
            Container.Bind<CharacterSystem>().AsSingle();
            // FromResolve hands out the single AirportSystem bound on the next line, so code
            // asking for FarmSystem gets that same instance.
            Container.Bind<FarmSystem>().To<AirportSystem>().FromResolve();
            Container.Bind<AirportSystem>().AsSingle();
            Container.Bind<MapSystem>().AsSingle();
            Container.Bind<SelectSystem>().AsSingle();
            Container.Bind<DroneSystem>().AsSingle();
            
            
            Container.Bind<CallLevelUpPremium>();
            Container.Bind<CallDroneClaim>();
            Container.Bind<CallDroneKill>();
            Container.Bind<CallClaimInapp>();
            Container.Bind<CallConsumeBoost>();
            Container.Bind<CallClaimVideoPrize>();
        }

    }
}

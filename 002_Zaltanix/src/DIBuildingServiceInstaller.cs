/*
 * Registers the building service request types with the dependency container so that each one can
 * be created through its nested Factory. Eleven calls are registered, each with the same two
 * steps: the call type is bound, then a factory binding is added for it. Because the factory
 * binding is marked NonLazy, the container builds the factory when it starts instead of on first
 * use.
 */
using zaltanix.coreserver.calls.buildingservice;
using Zenject;

public class DIBuildingServiceInstaller : MonoInstaller
{
    /// <summary>
    /// Every block follows the same order, type binding first and factory binding second. A new
    /// building call registered the same way gets a Factory that other classes can inject.
    /// </summary>
    public override void InstallBindings()
    {
        //CreateMainBuilding
        Container.Bind<CallCreateMainBuilding>();
        Container.BindFactory<CallCreateMainBuilding, CallCreateMainBuilding.Factory>().NonLazy();
        
        //Create
        Container.Bind<CallCreate>();
        Container.BindFactory<CallCreate, CallCreate.Factory>().NonLazy();

        //CreateInstantly
        Container.Bind<CallCreateInstantly>();
        Container.BindFactory<CallCreateInstantly, CallCreateInstantly.Factory>().NonLazy();
        
        //CancelLevelUp
        Container.Bind<CallCancelLevelUp>();
        Container.BindFactory<CallCancelLevelUp, CallCancelLevelUp.Factory>().NonLazy();

        //LevelUp
        Container.Bind<CallLevelUp>();
        Container.BindFactory<CallLevelUp, CallLevelUp.Factory>().NonLazy();
        
        //LevelUpInstantly
        Container.Bind<CallLevelUpInstantly>();
        Container.BindFactory<CallLevelUpInstantly, CallLevelUpInstantly.Factory>().NonLazy();
        
        //FinishLevelUp
        Container.Bind<CallFinishLevelUp>();
        Container.BindFactory<CallFinishLevelUp, CallFinishLevelUp.Factory>().NonLazy();
        
        //FinishLevelUpInstantly
        Container.Bind<CallFinishLevelUpInstantly>();
        Container.BindFactory<CallFinishLevelUpInstantly, CallFinishLevelUpInstantly.Factory>().NonLazy();
        
        //Produce
        Container.Bind<CallProduce>();
        Container.BindFactory<CallProduce, CallProduce.Factory>().NonLazy();

        //Collect
        Container.Bind<CallCollect>();
        Container.BindFactory<CallCollect, CallCollect.Factory>().NonLazy();
        
        //Boost
        Container.Bind<CallBoost>();
        Container.BindFactory<CallBoost, CallBoost.Factory>().NonLazy();
    }
}

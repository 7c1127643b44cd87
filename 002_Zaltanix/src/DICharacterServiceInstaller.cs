/*
 * Registers the character evolve request and its factory, and builds the factory when the
 * container starts.
 */
using Zenject;

public class DICharacterServiceInstaller : MonoInstaller
{
  public override void InstallBindings()
  {
    Container.Bind<CallCharacterEvolve>();
    Container.BindFactory<CallCharacterEvolve, CallCharacterEvolve.Factory>().NonLazy();
  }
}

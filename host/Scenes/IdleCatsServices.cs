// The project context's components that the project prefab held besides its installers: the push token service (after login it
// asks the push service for a token and sends it to the server), the local notifications API with the game's generator
// (notifications scheduled when the game goes to the background), the API bound as a ZenjectBinding on it would bind it.
using Zenject;
using zaltanix.idlecats;
using zaltanix.localpushnotification;

namespace Host
{
    public static class IdleCatsServices
    {
        public static void Add(ProjectContext context)
        {
            var go = context.gameObject;
            go.AddComponent<IdleCatsPushTokenRequestService>();
            go.AddComponent<LocalPushNotificationApi>();
            context.Installers.Add(go.AddComponent<Binding>());
            go.AddComponent<IdleCatsLocalNotificationGenerator>();
        }

        // Zenject's ZenjectBinding: binds the local notifications API component to its type.
        public class Binding : MonoInstaller
        {
            public override void InstallBindings() => Container.BindInstance(GetComponent<LocalPushNotificationApi>());
        }
    }
}

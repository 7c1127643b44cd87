// The named prefabs the game's pools and libraries ask for, as blank placeholders carrying the component the code takes
// from them (prefabs of other names are blank objects made by the Resources stand-in). Counts follow the static data.
using System.Linq;
using System.Reflection;
using UnityEngine;
using zaltanix.idlecats;
using CharacterController = zaltanix.idlecats.CharacterController;
using static Host.KernelScenes;

namespace Host
{
    public static class IdleCatsPrefabs
    {
        static readonly string[] Characters = { "Farmer_01", "Farmer_02", "Farmer_03", "Farmer_04", "Farmer_05", "Manager_01", "Mayor_01", "Mechanic_01", "Scientist_01" };
        static readonly string[] UiEffects = { "FX_UpgradeButton", "FX_UpgradePremiumButton", "FX_EffectBar", "FX_EffectPremiumBar", "FX_CompleteResearch",
            "FX_CompletePremiumResearch", "FX_SpawnEpic", "FX_SpawnInfinity", "FX_Galaxy", "FX_GoldenHole", "FX_ArcaneSeed", "FX_ArcaneEnd", "FX_TotalInfinity" };

        public static void Register(GameStaticModel data)
        {
            var farms = data.farms.Values.ToArray();
            for (int i = 0; i < 5; i++) Prefab<CarClientView>("NewCarClient" + i);
            Prefab<NewClientView>("NewClient1");
            IdleCatsAirport.RegisterPrefabs(farms.Max(f => f.vehicle_max_fruits.Length), farms.Max(f => f.fruit_values.Length)); // cars, planes
            foreach (var fx in farms.Select(f => f.tap_fx).Append("FX_TapTomatos").Append("FX_TargetCrop").Distinct()) Prefab<ParticleSystem>(fx);
            Prefab<PooledParticle>("FX_ChargeEvolution");
            Prefab<PooledParticle>("FX_EvolutionFarmExplosion");
            foreach (var name in new[] { "Bird_black", "Bird_gold" })
                Resources.RegisterPrefab(name, go =>
                {
                    var drone = go.AddComponent<DroneController>();
                    drone.type = name == "Bird_gold" ? DroneController.eType.GOLD : DroneController.eType.BLACK;
                    Set(ref drone.cachedTransform, go.transform); // the bird itself, which the drone system places and turns
                    var body = Child(go.transform, "Body", new Vector3(0, 2, 3)).gameObject; // flying off its spawn point, as its flight takes it
                    body.layer = LayerMask.NameToLayer("Gameplay");
                    body.AddComponent<BoxCollider>();
                    body.AddComponent<SelectController>().type = SelectController.eType.BIRD;
                });
            foreach (var name in new[] { "FlyingGemsWidget", "FlyingGoldWidget", "FlyingBoosterWidget" }) Prefab<FlyingResourceWidget>(name);
            foreach (var fx in UiEffects.Concat(data.boosters.Values.Select(b => b.fx)).Where(n => !string.IsNullOrEmpty(n)).Distinct()) Prefab<UIPooledParticle>(fx);
        }

        // The character prefabs of the GameController's reference library.
        public static GameObject[] CharacterPrefabs() =>
            Characters.Select(name => Resources.RegisterPrefab("Characters/" + name, go => go.AddComponent<CharacterController>())).ToArray();

        static void Prefab<T>(string name) where T : Component => Resources.RegisterPrefab(name, go => Art(go.AddComponent<T>()));

        // An empty serialized list of art (sprites, animation clips) holds one blank asset, as a prefab's list would hold its art.
        static void Art(Component component)
        {
            foreach (var field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (field.FieldType.IsGenericType && field.GetValue(component) is System.Collections.IList list && list.Count == 0)
                {
                    var type = field.FieldType.GetGenericArguments()[0];
                    if (type == typeof(Sprite) || type == typeof(AnimationClip)) list.Add(Resources.Load(component.name + "_" + type.Name, type));
                }
        }
    }
}

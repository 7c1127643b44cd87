// The airport as the game scene and the prefabs would hold it. Each landing area of the NewClientsController lies in a
// landing spot beside the places where the passengers wait ("IN", "OUT") and where the plane lands ("Plane"), as the cars
// find them from the area. A car's ("vehiculo_<level>") and a plane's ("ob_plane_<level>") animation is a clip whose
// events send the passengers between them: the clips' lengths and event times are the host's, as the animation assets'.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using zaltanix.idlecats;
using static Host.KernelScenes;

namespace Host
{
    public static class IdleCatsAirport
    {
        public static void Build(NewClientsController clients, int landingAreas)
        {
            var areas = new List<Transform>();
            for (int i = 0; i < landingAreas; i++)
            {
                var spot = Child(clients.transform, "LandingSpot" + i);
                foreach (var name in new[] { "IN", "OUT", "Plane" }) Child(spot, name);
                areas.Add(Child(Child(spot, "Apron"), "LandingArea"));
            }
            Field(clients, "landingAreaTransfrom").SetValue(clients, areas);
        }

        public static void RegisterPrefabs(int vehicleLevels, int planeLevels)
        {
            for (int level = 1; level <= vehicleLevels; level++)
            {
                int vehicleLevel = level - 1;
                Resources.RegisterPrefab("vehiculo_" + level, go =>
                {
                    var car = go.AddComponent<CarAirportView>();
                    car.level = vehicleLevel;
                    var anim = go.AddComponent<Animation>(); // on the car itself: its events reach the car
                    anim.clip = Clip("car", 12, ("OnPassengersStartWalkingIn", 1), ("OnPassengersArriveLandingArea", 3), ("OnPassengersStartWalkingOut", 7), ("OnPassengersArriveCar", 9));
                    Set(car, "anim", anim);
                });
            }
            for (int level = 1; level <= planeLevels; level++)
                Resources.RegisterPrefab("ob_plane_" + level, go =>
                {
                    var plane = go.AddComponent<NewPlaneController>();
                    var anim = (Animation)Field(plane, "anim").GetValue(plane); // on a child, whose NewPlaneView passes the events on
                    anim.clip = Clip("plane", 8, ("OnPassengersStartWalkingOut", 2), ("OnPassengersArriveLandingArea", 3.5f), ("OnPassengersStartWalkingIn", 5), ("OnPassengersArrivePlane", 6.5f));
                    Set(anim.gameObject.AddComponent<NewPlaneView>(), "planeController", plane);
                });
        }

        static AnimationClip Clip(string name, float length, params (string function, float time)[] events)
        {
            var clip = new AnimationClip { name = name, length = length };
            foreach (var (function, time) in events) clip.AddEvent(new AnimationEvent { functionName = function, time = time });
            return clip;
        }

        static FieldInfo Field(object target, string name) => target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);

        // Sets a serialized reference in place of the blank placeholder made for it.
        static void Set(Component target, string name, Component value)
        {
            var field = Field(target, name);
            if (field.GetValue(target) is Component placeholder && placeholder != value) Object.DestroyImmediate(placeholder.gameObject);
            field.SetValue(target, value);
        }
    }
}

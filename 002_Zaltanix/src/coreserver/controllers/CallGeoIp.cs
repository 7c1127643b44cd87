using System;
using zaltanix.coreserver.calls;
using zaltanix.coreserver.calls.user;
using Zenject;

namespace zaltanix.coreserver.controllers
{
    /// <summary>
    /// Asks the server where the player connects from.
    /// </summary>
    public class CallGeoIp : ICallGeoIp
    {
        [Inject] private CallUserGeoIp.Factory _callFactory;

        public GeoIpResult geoData { get; private set; }

        public void Localize(Action<GeoIpResult> actionLocalized, Action actionFailed)
        {
            CallUserGeoIp call = _callFactory.Create();
            call.Call(reply =>
            {
                geoData = call.geoData;
                actionLocalized(geoData);
            }, reply => actionFailed());
        }
    }
}

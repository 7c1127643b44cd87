using System;
using zaltanix.coreserver.calls;

namespace zaltanix.coreserver.controllers
{
    public interface ICallGeoIp
    {
        GeoIpResult geoData { get; }

        void Localize(Action<GeoIpResult> actionLocalized, Action actionFailed);
    }
}

namespace zaltanix.coreserver.calls.user
{
    public class CallUserGeoIp : CallBase
    {
        public GeoIpResult geoData;

        public CallUserGeoIp()
        {
            command = "/User/GeoIp";
        }

        public class Factory : CallCreator<CallUserGeoIp> { }
    }
}

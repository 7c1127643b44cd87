namespace zaltanix.coreserver.calls
{
    public class GeoIpResult
    {
        public string ip = string.Empty;
        public string country = string.Empty;
    }
}

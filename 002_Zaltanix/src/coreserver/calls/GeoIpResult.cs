namespace zaltanix.coreserver.calls
{
    public class GeoIpResult
    {
        public string country = string.Empty;
    }
}

namespace zaltanix.corebase
{
    public class ConfigurationStaticModel
    {
        public string id;
        public bool video_ads_enabled;
        public int max_daily_video_ads;
        public string[] video_ad_providers_order;
        public int video_wait_time;
        public int video_base_amount;
        public int video_step_amount;
        public int clan_expel_min_hours;
        public int clan_join_min_hours;
        public string clan_creation_resource;
        public int clan_creation_resource_amount;
        public int clan_creation_min_level;
    }
}

/*
 * Three plain sale data holders with public fields and no JSON attributes. The first holds popup
 * and reward details, the second a sale's in-app id with its start and end dates, and the third a
 * tier grouping sale ids with a rotation period in hours.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class SaleInfoStaticModel
    {
        public int popup_color;
        public string x_value;
        public bool has_pro_license;
        public int[] card_amounts;
        public string[] card_ids;
        public string[] boost_ids;
    }

    public class SaleStaticModel
    {
        public string id;
        public string in_app;
        public DateTime date_start;
        public DateTime date_end;
        public string sale_description;
    }

    public class SaleTierStaticModel
    {
        public string id;
        public string[] sales;
        public int rotation_hours;
    }
}

namespace zaltanix.resources
{
    public class ResourceStaticModel
    {
        public string id;
        public bool premium;
        public int min_warehouse_capacity;
        public double premium_conversion; // units of the resource worth one premium (0: not convertible)
    }
}

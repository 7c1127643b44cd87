namespace zaltanix.resources
{
    public class ResourceStaticModel
    {
        public string id;
        public bool premium;
        public int min_warehouse_capacity;
    }
}

namespace zaltanix.idlecats
{
    // A model kept by ModelManager under its numeric id.
    public interface IModelType
    {
        int id { get; set; }
    }
}

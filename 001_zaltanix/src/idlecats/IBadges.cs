namespace zaltanix.idlecats
{
    public interface IBadges
    {
        string GetBadgeId(string name);
    }
}

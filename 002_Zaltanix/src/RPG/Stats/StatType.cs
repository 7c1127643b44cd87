namespace Zaltanix.RPG.Stats
{
    public enum StatType
    {
        NONE,
        HP,
        MAX_HP
    }

    /// <summary>
    /// Layers of a stat value, in order: each layer starts from the one before it.
    /// </summary>
    public enum EStatValueType
    {
        Base,
        Equipped,
        Modified
    }
}

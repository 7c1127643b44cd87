namespace Zaltanix.Core.Game.Bases.Model
{
    // Planting mode of a crop whose plants are not shown yet (FarmSystem refreshes it from the plants).
    public static class CropPlantMode
    {
        public const int NO_VALUE = -2;
    }
}

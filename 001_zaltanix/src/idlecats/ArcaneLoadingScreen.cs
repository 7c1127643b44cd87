namespace zaltanix.idlecats
{
    // The loading screen shown while ancient (arcane) seeds bought in the shop are added: the prestige screen's
    // total and earned seed counters, over the arcane effects GameController plays.
    public class ArcaneLoadingScreen : PrestigeLoadingScreen
    {
    }
}

/*
 * Closes the generic ranking controller over RankingModel.
 */
using zaltanix.ranking;

namespace Zaltanix.Game
{
    public class RankingController : RankingController<RankingModel>
    {
    }
}

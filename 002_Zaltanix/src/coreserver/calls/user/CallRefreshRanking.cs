using zaltanix.ranking;
using Zenject;

namespace zaltanix.coreserver.calls.user
{
    public class CallRefreshRanking : CallBase
    {
        public class Factory : CallCreator<CallRefreshRanking> { }

        [Inject]
        public IRankingController ranking;

        [Inject]
        public CallRefreshRanking(CoreServerSettings settings)
        {
            command = "/Ranking/Refresh";

            AddParameter("session", settings.session);
        }
    }
}

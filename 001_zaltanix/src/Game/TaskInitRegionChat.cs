using Zaltanix.Kernel.Storage;
using zaltanix.login;
using zaltanix.server;
using zaltanix.taskmanager;
using zaltanix.corebase;
using zaltanix.kernel;
using Zenject;
using Zaltanix.Kernel;
using Ranking;
using Zaltanix.Kernel.Versioning;
using Zaltanix.Game.Scripts.Shop;
using Zaltanix.Game.Services;
using Zaltanix.Game.pusher;
using Zaltanix.init.game;
using Zaltanix.Kernel.Precontrol;
using Zaltanix.Kernel.Versioning.OnLine;
using Zaltanix.Story.Service;

namespace zaltanix.game
{
    public class TaskInitRegionChat : Task
    {
        protected override void DoStart()
        {
            Complete();
        }
    }
}

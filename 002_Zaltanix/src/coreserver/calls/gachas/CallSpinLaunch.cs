/*
 * Launches a gacha spin with the session and a spin parameter, then broadcasts the prizes as
 * EventGachaCallSuccessful, the same event the chest calls send.
 */
using zaltanix.corebase;
using zaltanix.corebase.user;
using Zaltanix.Kernel;
using Zaltanix.Messaging;
using Newtonsoft.Json;
using UnityEngine;
using Zenject;

namespace zaltanix.coreserver.calls.gachas
{
	public class CallSpinLaunch : CallBase
	{
		public class Factory : CallCreator<CallSpinLaunch> { }

		[Inject]
		private IMessageBusGlobalSubscriber _messageBus;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		[Inject]
		public IGameStaticModel gameData;

		[Inject(Id = "localplayer")]
		public UserModel player;

		public GachaPrizesModel[] prizes;

		/// <summary>
		/// Write-only: each assignment passes the value to AddParameter under "spin".
		/// </summary>
		public string spin { set { AddParameter("spin", value); } }

		[Inject]
		public CallSpinLaunch(CoreServerSettings settings)
		{
			command = "/Spin/Launch";

			AddParameter("session", settings.session);
		}

		protected override void OnTerminatedOk()
		{
			_messageBus.Notify(new EventGachaCallSuccessful(prizes));

			base.OnTerminatedOk();
		}
	}

	/// <summary>
	/// Message bus payload holding the prize array reference passed in; spin and chest calls share
	/// it.
	/// </summary>
	public class EventGachaCallSuccessful : IMessageBusEvent
	{
		public GachaPrizesModel[] prizes;

		public EventGachaCallSuccessful(GachaPrizesModel[] newPrizes)
		{
			prizes = newPrizes;
		}
	}
}

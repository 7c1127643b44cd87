/*
 * Claims an inbox message by message_id; prizes here is a List, unlike the arrays used by the spin
 * and chest calls.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using zaltanix.corebase.user;
using zaltanix.coreserver.calls.gachas;
using Zenject;

namespace zaltanix.coreserver.calls.inbox
{
	public class CallInBoxClaim : CallBase
	{
		public class Factory : CallCreator<CallInBoxClaim> { }

		public List<GachaPrizesModel> prizes;

		[Inject(Id = "localplayer")]
		public UserModel player;

		[Inject(Id = "localplayer")]
		public IGameDynamicModel dynamicData;

		/// <summary>
		/// Write-only setter that hands the value to AddParameter under "message_id".
		/// </summary>
		public string MessageId { set { AddParameter("message_id", value); } }

		[Inject]
		public CallInBoxClaim(CoreServerSettings settings)
		{
			command = "/InBox/Claim";

			AddParameter("session", settings.session);
		}
	}
}

using Zaltanix.Messaging;

namespace Zaltanix.Frameworks.Clans.Events
{
	public class ClanMemberJoinEvent : IMessageBusEvent
	{
		public readonly string clanId;

		public ClanMemberJoinEvent( string clanId )
		{
			this.clanId = clanId;
		}
	}

	public class ClanMemberLeaveEvent : IMessageBusEvent
	{
		public readonly string clanId;

		public ClanMemberLeaveEvent( string clanId )
		{
			this.clanId = clanId;
		}
	}
}

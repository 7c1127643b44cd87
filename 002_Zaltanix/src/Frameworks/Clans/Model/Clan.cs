using System.Collections.Generic;
using System.Linq;
using Zenject;

namespace Zaltanix.Frameworks.Clans.Model
{
	public class ClanDynamicModel
	{
		public string id;
		public string name;
		public string description;
		public Dictionary<string, string> visuals;
		public string leader;
		public ClanMember[] members;
	}

	public class ClanMember : IClanMember
	{
		public string id;

		public string Id { get { return id; } }
	}

	public class Clan : IClan
	{
		public string Id { get { return Data.id; } set { Data.id = value; } }
		public ClanDynamicModel Data { get; private set; }

		public string LeaderId { get { return Data.leader; } }
		public IClanMember Leader { get { return Data.members.FirstOrDefault( member => member.id == Data.leader ); } }
		public IEnumerable<IClanMember> Members { get { return Data.members; } }

		public virtual void AssociateWith( ClanDynamicModel data )
		{
			Data = data;
		}
	}

	public class ClanFactory : Factory<IClan>
	{
	}
}

using System.Collections.Generic;
using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Frameworks.Clans.Model
{
	public interface IClan : IModel
	{
		string LeaderId { get; }
		IClanMember Leader { get; }
		IEnumerable<IClanMember> Members { get; }
		void AssociateWith( ClanDynamicModel data );
	}

	public interface IClanMember
	{
		string Id { get; }
	}

	/// <summary>
	/// A dynamic model that holds the clans the server sent.
	/// </summary>
	public interface IClansContainer
	{
		IEnumerable<string> Clans { get; }
		ClanDynamicModel GetClan( string clanId );
	}
}

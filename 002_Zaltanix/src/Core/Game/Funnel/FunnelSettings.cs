using System;

namespace Zaltanix.Core.Game.Funnel
{
	/// <summary>
	/// 
	/// These FunnelSettings are where we set and store our own funnel settings. They contain an array of 
	/// strings for our funnels, represented by names.
	/// </summary>
	/// 
	[Serializable]
	public class FunnelSettings
	{
		/// <summary>
		/// Order matters because the user model stores an index into this array.
		/// </summary>
		public string[] funnelNames;
	}
}

using zaltanix.corebase.user;
using Zenject;

namespace Zaltanix.Core.Game.Funnel
{
	/// <summary>
	/// Funnel system works with provided funnel settings asset that contains names of funnels 
	/// array. User model provides index and based on it we can get actual funnel Id with public property FunnelId.
	/// If the funnel is not set then the index in the user model is set to -1.
	/// </summary>
	public class FunnelSystem : IFunnelSystem
	{
		readonly FunnelSettings _settings;
		readonly UserModel _userModel;

		/// <summary>
		/// if userModel.funnel = -1, HasFunnel = false
		/// </summary>
		public bool HasFunnel
		{
			// Both bounds are checked, so -1 and any index past the end of the array count as no
			// funnel.
			get { return _userModel.funnel > -1 && _userModel.funnel < _settings.funnelNames.Length; }
		}

		/// <returns> The value of the funnel with Id HasFunnel, otherwise string.empty</returns>
		public string FunnelId
		{
			get
			{
				if (!HasFunnel)
				{
					return string.Empty;
				}

				// HasFunnel has already confirmed the index is within range; for example, index 2
				// needs at least three names.
				return _settings.funnelNames[_userModel.funnel];
			}
		}

		public FunnelSystem(FunnelSettings settings, [Inject(Id = "localplayer")] UserModel userModel)
		{
			_settings = settings;
			_userModel = userModel;
		}
	}
}

/*
 * Contract for a video ad provider with Zenject init and disposal. It names its provider, takes a
 * write-only user id, preloads, reports whether a video is available, and shows videos.
 */
using System;
using Zenject;

namespace zaltanix.video
{

	public interface IVideoAdProvider : IInitializable, IDisposable
	{
		EProvider AdProvider { get; }

		string UserId { set; }

		bool IsVideoAvailable { get; }

		void PreloadVideo();

		bool ShowVideo();
	}

	public enum EProvider
	{
		/// <summary>
		/// None is -1, so UnityAds is 0 and MaxServiceId is 6.
		/// </summary>
		None = -1,
		UnityAds,
		CharBoost,
		Flurry,
		AdColony,
		SuperSonic,
		IronSource,
		MaxServiceId
	};

	public enum EError
	{
		VideoNotLoaded = -1,
		NoInternetConnection = 520,
		ServerResponseFailed = 510,
		DailyCapReached = 526,
		NoAdsToShow = 509,
		PlacementCapReached = 524
	}

}

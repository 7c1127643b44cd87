using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
	/// <summary>
	/// When a provided asset is released: by hand (UnloadResource) or when the scene is left.
	/// </summary>
	public enum CleanType
	{
		MANUAL,
		ON_EXIT_SCENE
	}

	public interface IAssetProvider
	{
		T ProvideResourceByName<T>(string name, bool closeBundle = false, CleanType cleanType = CleanType.ON_EXIT_SCENE) where T : UnityEngine.Object;
		bool UnloadResource(string name);
	}

	public interface IProvideFromAtlas
	{
	}
}

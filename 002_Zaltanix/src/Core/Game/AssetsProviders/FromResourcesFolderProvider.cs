using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
	internal class FromResourcesFolderProvider : AssetProvider
	{
		#region Constructors

		public FromResourcesFolderProvider(AssetProvider next):
    			base(next)
		{
		}

		#endregion

		#region Overrides

		public override void Dispose()
		{
		}

		public override T ProvideResourceByName<T> (string name, bool closeBundle, CleanType type)
		{
			T asset = Resources.Load<T>(name);

			if (asset == null && nextProvider != null)
			{
				return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
			}

			return asset;
		}

		public override bool UnloadResource(string name)
        {
            if (nextProvider == null)
            {
                return false;
            }

            return nextProvider.UnloadResource(name);
        }

		#endregion
	}
}

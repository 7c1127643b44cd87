using System;

namespace Zaltanix.Core.Game.AssetsProviders
{
	abstract internal class AssetProvider : IAssetProvider, System.IDisposable
	{
		protected AssetProvider nextProvider;

		public AssetProvider(AssetProvider nextProvider = null)
        {
			this.nextProvider = nextProvider;
        }

		public abstract void Dispose();
		public abstract T ProvideResourceByName<T> (string name, bool closeBundle, CleanType cleanType) where T : UnityEngine.Object;
		public abstract bool UnloadResource(string name);

        public AssetProvider NextProvider
        {
            set
            {
                this.nextProvider = value;
            }
        }
	}
}

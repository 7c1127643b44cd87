using UnityEngine;

namespace Zaltanix.Core.Game.AssetsProviders
{
	internal class FromAtlasProvider : AssetProvider
	{        
        Atlas atlas;

		public FromAtlasProvider(AssetProvider next, Atlas atlas ) :
			base(next)
		{
            this.atlas = atlas;
		}

		public override void Dispose()
		{
		}

		public override T ProvideResourceByName<T> (string name, bool closeBundle, CleanType type)
		{
            Sprite sprite = atlas.GetSprite(name);

            if (sprite == null)
            {
                return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
            }

			return sprite as T;
        }

		public override bool UnloadResource(string name)
        {
            if(nextProvider == null)
            {
                return false;
            }

            return nextProvider.UnloadResource(name);
        }
	}
}

using UnityEngine;
using System.Collections.Generic;
using UnityEngine.U2D;

namespace Zaltanix.Core.Game.AssetsProviders
{
    internal class FromUnityNewAtlasSystemProvider : AssetProvider
    {
        List<SpriteAtlas> atlases;
        public FromUnityNewAtlasSystemProvider(AssetProvider next, List<SpriteAtlas> atlases) :
            base(next)
        {
            this.atlases = atlases;
        }

        public override void Dispose()
        {
        }

        public override T ProvideResourceByName<T>(string name, bool closeBundle, CleanType type)
        {
            Sprite sprite = null;
            foreach (var atlas in atlases)
            {
                sprite = atlas.GetSprite(name);
                if(sprite != null)
                {
                    break;
                }
            }

            if (sprite == null)
            {
                return nextProvider.ProvideResourceByName<T>(name, closeBundle, type);
            }

            return sprite as T;
        }

        public override bool UnloadResource(string name)
        {
			if (nextProvider == null)
			{
				return false;
			}

			return nextProvider.UnloadResource(name);
        }
    }
}

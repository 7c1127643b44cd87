using System;
using UnityEngine;
using System.Collections.Generic;

[Serializable]
class SpriteData : IEquatable<SpriteData>
{
    public Sprite sprite;
    public string name;

    public bool Equals(SpriteData other)
    {
        return name == other.name;
    }
}

[Serializable]
public class Atlas : MonoBehaviour
{
    [SerializeField]
    private List<SpriteData> spritesData = new List<SpriteData>();
	private Dictionary<string, Sprite> atlasDict = new Dictionary<string, Sprite>();

    public void Setup()
    {
        foreach (SpriteData sd in this.spritesData)
        {
            if (!this.atlasDict.ContainsKey(sd.name))
            {   
                this.atlasDict.Add(sd.name, sd.sprite);
            }
        }
    }

    public void AddSprite(string name, Sprite sprite)
    {
        if(this.spritesData == null)
        {
            return;
        }

        SpriteData newData = new SpriteData
        {
            name = name,
            sprite = sprite
        };

        if(!this.spritesData.Contains(newData))
        {
            this.spritesData.Add(newData);
        }
    }

	public Sprite GetSprite(string name)
    {
        Sprite sprite = null;
		this.atlasDict.TryGetValue(name, out sprite);

        return sprite;
    }
}

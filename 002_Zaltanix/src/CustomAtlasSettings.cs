using UnityEngine;
using UnityEngine.U2D;
using Zenject;

[CreateAssetMenu(fileName = "CustomAtlasSettings", menuName = "Zaltanix/Custom Atlas Settings")]
public class CustomAtlasSettings : ScriptableObjectInstaller
{
	[System.Serializable]
	public class Settings
    {
        public SpriteAtlas[] BuildAtlases;
        public string[] BundleAtlasesNames;
    }

    public Settings Atlases;

    public override void InstallBindings()
    {
        Container.BindInstance<CustomAtlasSettings>(this);
    }
}

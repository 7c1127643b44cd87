using Zaltanix.Messaging;
using Zaltanix.Core.Game.Kernel.Event;
using UnityEngine;
using Zenject;
using System.Collections.Generic;

public class AtlasBundleTester : MonoBehaviour 
{
    public enum AssetName
    {
		redGoldIcon,
        goldIcon,
        Slime_Blue
    }

    [Inject] private Zaltanix.Core.Game.AssetsProviders.IAssetProvider assetProvider;
    [Inject] private IMessageBus bus;

	public GameObject parent;
	public AssetName asset;
    List<GameObject> gos = new List<GameObject>();

    private float time = 0.0f;
    public float maxTime = 5.0f;

	private void Start() 
    {
        
    }

    private void Update()
    {
        time += Time.deltaTime;
        if(time > maxTime)
        {
			GameObject go = assetProvider.ProvideResourceByName<GameObject>(asset.ToString(), false, Zaltanix.Core.Game.AssetsProviders.CleanType.ON_EXIT_SCENE);
            go = GameObject.Instantiate(go, this.parent.transform, true);
            gos.Add(go);
            time = 0.0f;
        }

        if(Input.GetKeyDown(KeyCode.Alpha1))
        {
			bus.Notify<ExitSceneEvent>(new ExitSceneEvent());
        }

		if (Input.GetKeyDown(KeyCode.Alpha2) && gos.Count > 0)
		{
            assetProvider.UnloadResource(gos[gos.Count - 1].name);
            gos.RemoveAt(gos.Count - 1);
		}
    }
}

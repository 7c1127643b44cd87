using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// GameObjectPool.cs
// Pool of GameObjects made from named prefabs: the prefabs listed here or added by loadObject, or
// else the prefab of that name in Resources. An object given back is kept, inactive, under the pool
// and reused by the next getObject of its name. A new object is injected from the current scene's container.
public class GameObjectPool : MonoBehaviour
{
	public static GameObjectPool instance { get; private set; }

	public List<GameObject> prefabs;

	private readonly Dictionary<string, Stack<GameObject>> _freeObjects = new Dictionary<string, Stack<GameObject>>();

	protected virtual void Awake()
	{
		instance = this;
	}

	public GameObject getObject(string objectName, bool active = true)
	{
		GameObject pooledObject = null;
		if (_freeObjects.TryGetValue(objectName, out Stack<GameObject> free))
			while (pooledObject == null && free.Count > 0)
				pooledObject = free.Pop();
		if (pooledObject == null)
		{
			GameObject prefab = prefabs.Find(p => p != null && p.name == objectName) ?? Resources.Load<GameObject>(objectName);
			pooledObject = Instantiate(prefab, transform);
			pooledObject.name = objectName;
			if (zaltanix.injection.InjectionSystem.Zenject != null)
				zaltanix.injection.InjectionSystem.Zenject.InjectGameObject(pooledObject); // as the scrollers inject the cells they make
		}
		pooledObject.SetActive(active);
		return pooledObject;
	}

	// Adds the prefab of that name among the references to the pool's prefabs and gets an object of it.
	public GameObject loadObject(IEnumerable<GameObject> references, string objectName, bool active)
	{
		if (!prefabs.Exists(p => p != null && p.name == objectName))
			foreach (GameObject reference in references)
				if (reference.name == objectName)
					prefabs.Add(reference);
		return getObject(objectName, active);
	}

	// Gives the object back later: after the delay, from a coroutine of the pool.
	public void unloadObject(GameObject pooledObject, bool toPoolParent = true, float delay = 0f)
	{
		StartCoroutine(UnloadLater(pooledObject, toPoolParent, delay));
	}

	public void unloadObjectNow(GameObject pooledObject, bool toPoolParent)
	{
		if (pooledObject == null)
			return;
		if (!_freeObjects.TryGetValue(pooledObject.name, out Stack<GameObject> free))
			_freeObjects[pooledObject.name] = free = new Stack<GameObject>();
		if (free.Contains(pooledObject))
			return;
		pooledObject.SetActive(false);
		if (toPoolParent)
			pooledObject.transform.SetParent(transform, false);
		free.Push(pooledObject);
	}

	private IEnumerator UnloadLater(GameObject pooledObject, bool toPoolParent, float delay)
	{
		yield return new WaitForSeconds(delay);
		unloadObjectNow(pooledObject, toPoolParent);
	}
}

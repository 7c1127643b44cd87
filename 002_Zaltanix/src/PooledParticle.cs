using UnityEngine;

// PooledParticle.cs
// A particle effect taken from the GameObjectPool: it goes back to its pool once its effect has played.
public class PooledParticle : MonoBehaviour
{
	public ParticleSystem effect;

	private bool _wasPlaying;

	protected virtual GameObjectPool pool => GameObjectPool.instance;

	public void SetParentTransform(Transform parentTransform)
	{
		transform.SetParent(parentTransform, false);
		transform.localPosition = Vector3.zero;
	}

	private void Update()
	{
		if (effect.isPlaying)
			_wasPlaying = true;
		else if (_wasPlaying)
		{
			_wasPlaying = false;
			pool.unloadObjectNow(gameObject, true);
		}
	}
}

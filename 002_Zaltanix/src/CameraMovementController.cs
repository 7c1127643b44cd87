using System.Collections;
using UnityEngine;

// CameraMovementController.cs
// The map's camera. Its movement is enabled and disabled with OnEnable/OnDisable (the game calls them
// while menus and animations take the screen) and stays locked while a tutorial disables it.
// MoveTween takes the camera over a map point (keeping its height), or to a camera position, in time.
[RequireComponent(typeof(Camera), typeof(CameraZoomController))]
public class CameraMovementController : MonoBehaviour
{
	public Camera UICamera { get; set; }
	public Camera CurrentCamera => GetComponent<Camera>();
	public CameraZoomController cameraZoom => GetComponent<CameraZoomController>();
	public bool isMovementEnabled => _isEnabled && !_isLockedByTutorial;

	private bool _isEnabled;
	private bool _isLockedByTutorial;
	private Coroutine _moveCoroutine;

	public void OnEnable() { _isEnabled = true; }
	public void OnDisable() { _isEnabled = false; }
	public void OnEnableFromTutorial() { _isLockedByTutorial = false; OnEnable(); }
	public void OnDisableFromTutorial() { _isLockedByTutorial = true; OnDisable(); }

	public void MoveTween(Vector3 position, float duration, bool isCameraPosition = false)
	{
		if (!isCameraPosition)
			position.y = transform.position.y;
		StopCoroutine(_moveCoroutine);
		_moveCoroutine = StartCoroutine(Move(transform.position, position, duration));
	}

	private IEnumerator Move(Vector3 from, Vector3 to, float duration)
	{
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			transform.position = from + (to - from) * (t / duration);
			yield return null;
		}
		transform.position = to;
	}
}

using System.Collections;
using UnityEngine;

// CameraMovementController.cs
// The map's camera. The game enables and disables the player's drag with OnEnable/OnDisable (while menus and
// animations take the screen) and its tutorials lock it; that drag is not in these scripts: nothing here to stop.
// MoveTween takes the camera over a map point (keeping its height), or to a camera position, in time.
[RequireComponent(typeof(Camera), typeof(CameraZoomController))]
public class CameraMovementController : MonoBehaviour
{
	public Camera UICamera { get; set; }
	public Camera CurrentCamera => GetComponent<Camera>();
	public CameraZoomController cameraZoom => GetComponent<CameraZoomController>();
	private Coroutine _moveCoroutine;

	public void OnEnable() { }
	public void OnDisable() { }
	public void OnEnableFromTutorial() { }
	public void OnDisableFromTutorial() { }

	public void MoveTween(Vector3 position, float duration, bool isCameraPosition = false)
	{
		if (!isCameraPosition)
			position.y = transform.position.y;
		if (_moveCoroutine != null)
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

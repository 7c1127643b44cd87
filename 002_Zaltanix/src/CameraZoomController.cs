using System.Collections;
using UnityEngine;

// CameraZoomController.cs
// The zoom of the map's camera: a factor of the camera's size at start (orthographic size or field of
// view). ApplyZoom sets it, ZoomTween changes it in time. The game and its tutorials enable and disable the
// player's pinch zoom, which these scripts do not hold: nothing here to stop.
[RequireComponent(typeof(Camera))]
public class CameraZoomController : MonoBehaviour
{
	public float zoom { get; private set; } = 1f;
	private Camera _camera;
	private float _baseSize;
	private Coroutine _zoomCoroutine;

	private void Awake()
	{
		_camera = GetComponent<Camera>();
		_baseSize = _camera.orthographic ? _camera.orthographicSize : _camera.fieldOfView;
	}

	public void OnEnable() { }
	public void EnableZoom() { }
	public void DisableZoom() { }
	public void EnableZoomFromTutorial() { }
	public void DisableZoomFromTutorial() { }

	public void ApplyZoom(float newZoom)
	{
		zoom = newZoom;
		if (_camera.orthographic)
			_camera.orthographicSize = _baseSize * zoom;
		else
			_camera.fieldOfView = _baseSize * zoom;
	}

	public void ZoomTween(float newZoom, float duration)
	{
		if (_zoomCoroutine != null)
			StopCoroutine(_zoomCoroutine);
		_zoomCoroutine = StartCoroutine(Zoom(zoom, newZoom, duration));
	}

	private IEnumerator Zoom(float from, float to, float duration)
	{
		for (float t = 0; t < duration; t += Time.deltaTime)
		{
			ApplyZoom(from + (to - from) * (t / duration));
			yield return null;
		}
		ApplyZoom(to);
	}
}

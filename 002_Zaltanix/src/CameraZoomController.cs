using System.Collections;
using UnityEngine;

// CameraZoomController.cs
// The zoom of the map's camera: a factor of the camera's size at start (orthographic size or field of
// view). ApplyZoom sets it, ZoomTween changes it in time. The zoom is enabled and disabled like the
// camera's movement, and stays locked while a tutorial disables it.
[RequireComponent(typeof(Camera))]
public class CameraZoomController : MonoBehaviour
{
	public float zoom { get; private set; } = 1f;
	public bool isZoomEnabled => _isEnabled && !_isLockedByTutorial;

	private bool _isEnabled;
	private bool _isLockedByTutorial;
	private Camera _camera;
	private float _baseSize;
	private Coroutine _zoomCoroutine;

	private void Awake()
	{
		_camera = GetComponent<Camera>();
		_baseSize = _camera.orthographic ? _camera.orthographicSize : _camera.fieldOfView;
	}

	public void OnEnable() { EnableZoom(); }
	public void EnableZoom() { _isEnabled = true; }
	public void DisableZoom() { _isEnabled = false; }
	public void EnableZoomFromTutorial() { _isLockedByTutorial = false; EnableZoom(); }
	public void DisableZoomFromTutorial() { _isLockedByTutorial = true; DisableZoom(); }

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

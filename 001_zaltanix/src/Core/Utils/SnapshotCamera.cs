/*
 * Renders a Camera into a downsampled RenderTexture for a short window only. TakeSnapshot turns
 * the camera on, and Update turns it off once exposureTime seconds of frame time have passed.
 * TakeSnapshot needs Awake to have run first, because Awake sets _camera.
 */
using UnityEngine;

namespace Zaltanix.Core.Utils
{
	[RequireComponent(typeof(Camera))]
	public class SnapshotCamera : MonoBehaviour
	{
		[Range(1, 5)]
		public int resolutionDownsampling;
		public float exposureTime;
		public RenderTexture targetTexture;

		private Camera _camera;

		private float _elapsedTime;
		private bool _isOpen;

		private bool _isInitialized;

		public void TakeSnapshot()
		{
			_camera.enabled = true;
			_elapsedTime = 0.0f;
			_isOpen = true;
		}

		private void Awake()
		{
			if (_isInitialized)
			{
				return;
			}

			// With downsampling 2 on a 1920x1080 screen the texture becomes 960x540.
			targetTexture.width = Mathf.RoundToInt(Screen.width / (float)resolutionDownsampling);
			targetTexture.height = Mathf.RoundToInt(Screen.height / (float)resolutionDownsampling);

			_camera = GetComponent<Camera>();
			_camera.enabled = false;

			_camera.targetTexture = targetTexture;

			_isInitialized = true;
		}

		private void Update()
		{
			if (!_isOpen)
			{
				return;
			}

			// The check runs before the time is added, so exposureTime 0 turns the camera off on
			// the first Update after TakeSnapshot.
			if (_elapsedTime >= exposureTime)
			{
				_camera.enabled = false;
				_isOpen = false;
			}
			else
			{
				_elapsedTime += Time.deltaTime;
			}
		}
	}
}

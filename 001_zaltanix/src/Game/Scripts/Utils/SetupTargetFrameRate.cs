using UnityEngine;
using DG.Tweening;

namespace Zaltanix.Game.Scripts.Utils
{
	/// <summary>
	/// Change the frame rate of game
	/// </summary>
	public class SetupTargetFrameRate : MonoBehaviour
	{
		/// <summary>
		/// Written to Application.targetFrameRate only once, in Awake, so later edits have no
		/// effect.
		/// </summary>
		[SerializeField]
		private int _frameRate = 60;

		protected void Awake()
		{
			Application.targetFrameRate = _frameRate;
		}
	}
}

/*
 * Copies the text of the assigned label to the system clipboard.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Zaltanix.Game.Utils
{
	public class CopyToClipboard : MonoBehaviour
	{
		[SerializeField]
		private Text _textLabel;

		[SerializeField]
		private TextMeshProUGUI _textMeshProLabel;

		public void Copy()
		{
			string copyText = string.Empty;
			// The legacy Text label wins when both labels are set; when neither is set, an empty
			// string is copied.
			if (_textLabel != null)
			{
				copyText = _textLabel.text;
			}
			else if (_textMeshProLabel != null)
			{
				copyText = _textMeshProLabel.text;
			}

			GUIUtility.systemCopyBuffer = copyText;
		}
	}
}

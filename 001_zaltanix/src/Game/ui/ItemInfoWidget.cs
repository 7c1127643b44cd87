/*
 * Shows the id, type, categories and description key of one item, and hides itself on the next
 * left mouse press.
 */
using UnityEngine;
using TMPro;
using System.Collections.Generic;
using zaltanix.corebase;

namespace zaltanix.game.ui
{

	public class ItemInfoWidget : MonoBehaviour
	{

		public Item item { get; private set; }

		public TMP_Text nameLabel;
		public TMP_Text typeLabel;
		public TMP_Text categoriesLabel;
		public TMP_Text descriptionLabel;

		#region Common

		public void SetItem(Item newItem)
		{
			item = newItem;
		}

		public void Enable()
		{
			// SetItem must come first; the labels are filled only here, so changing the item while
			// the panel is open shows nothing new.
			gameObject.SetActive(true);

			nameLabel.text = item.Id;
			typeLabel.text = item.Type.ToString();
			// Categories are joined as "A, B"; an empty set gives an empty label.
			categoriesLabel.text = string.Join(", ", new List<ItemCategory>(item.Categories).ConvertAll(i => i.ToString()).ToArray());
			descriptionLabel.text = item.DescriptionKey;
		}

		#endregion

		#region Common

		void Update()
		{
			// Any left press closes the panel, including a press on the panel itself.
			if (Input.GetMouseButtonDown(0))
			{
				Disable();
			}
		}

		public void Disable()
		{
			gameObject.SetActive(false);
		}

		#endregion

	}
}

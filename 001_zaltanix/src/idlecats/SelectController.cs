/*
 * Inspector-set data naming a selectable element's kind, farm type index and element index.
 */
using UnityEngine;
using Zenject;

namespace zaltanix.idlecats
{
	public class SelectController : MonoBehaviour
	{
		public enum eType
		{
		    CROP,
		    LABORATORY,
		    SILO,
		    SHIPPING_DEPOT,
		    CROP_HUT,
		    BIRD,
		    NONE,
		    INVALID
		}

		public eType type;
		public int farmTypeIndex;
		public int elementIndex;
	}
}

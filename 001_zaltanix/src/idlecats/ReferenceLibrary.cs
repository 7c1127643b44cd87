using UnityEngine;

namespace zaltanix.idlecats
{
    // The prefabs the pools load by name (characters).
    public class ReferenceLibrary : MonoBehaviour
    {
        public GameObject[] pooledAssetReferenceModels;
    }
}

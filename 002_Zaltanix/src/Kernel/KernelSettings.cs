using System.Collections.Generic;
using UnityEngine;

namespace zaltanix.kernel
{
    [CreateAssetMenu(fileName = "KernelSettings", menuName = "Zaltanix/Kernel Settings")]
    public class KernelSettings : ScriptableObject
    {
        public int initialSceneId;
        public List<SceneModel> scenes = new List<SceneModel>();

        public SceneModel GetSceneById(int id)
        {
            return scenes.Find(scene => scene.id == id);
        }
    }
}

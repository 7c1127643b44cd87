using System;

namespace zaltanix.kernel
{
    [Serializable]
    public class SceneModel
    {
        public int id;
        public string sceneName;
        public string sceneControllerName;

        [NonSerialized] public float loadProgress;
        [NonSerialized] public SceneController sceneController;
    }
}

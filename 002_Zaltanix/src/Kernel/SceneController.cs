using UnityEngine;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
    /// <summary>
    /// Lives in each scene; the kernel starts its enterTasks when it enters the scene.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        public TaskManager enterTasks;
    }
}

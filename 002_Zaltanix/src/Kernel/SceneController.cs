using UnityEngine;
using zaltanix.taskmanager;

namespace zaltanix.kernel
{
    /// <summary>
    /// Lives in each scene; the kernel starts its enterTasks when it enters the scene, and its exitTasks when it leaves it.
    /// </summary>
    public class SceneController : MonoBehaviour
    {
        public TaskManager enterTasks;
        public TaskManager exitTasks;
    }
}

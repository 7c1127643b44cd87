using UnityEngine;

namespace zaltanix.taskmanager
{
    [CreateAssetMenu(fileName = "TaskManagerSettings", menuName = "Zaltanix/Task Manager Settings")]
    public class TaskManagerSettings : ScriptableObject
    {
        public float checkCompletedTaskInterval = 0.1f;
        public bool enableTaskLogs;
    }
}

namespace zaltanix.taskmanager
{
    public interface ITaskManager
    {
        float startTime { get; }
        bool bootCompleted { get; set; }
        void StartTasks();
        void StopTasks();
    }
}

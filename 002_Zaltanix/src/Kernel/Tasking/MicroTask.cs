using System;

namespace Zaltanix.Kernel.Tasking
{
    /// <summary>
    /// ClassName: MicroTask
    /// Ejecuta una accion enviando cualquier excepcion a taskOnError.
    /// </summary>
    public class MicroTask
    {
        protected Action taskToRun;
        protected Action<Object> taskOnError;

        internal MicroTask() { }

        public MicroTask(Action taskToRun, Action<Object> taskOnError)
        {
            this.taskToRun = taskToRun;
            this.taskOnError = taskOnError;
        }

        public virtual void Run()
        {
            SafeExecution();
        }

        protected void SafeExecution()
        {
            try
            {
                taskToRun();
            }
            catch (Exception e)
            {
                taskOnError(e);
            }
        }
    }
}

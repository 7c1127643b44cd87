using System;
using System.Threading;

namespace Zaltanix.Kernel.Tasking
{
    /// <summary>
    /// ClassName: AsyncMicroTask
    /// Clase base para lanzar tareas en secuencia con o sin hilos, para ahorrar
    /// lineas de código que repite siempre comprobando si hay algun error y si hay algo que lanzar.
    /// </summary>
    public class AsyncMicroTask : MicroTask
    {
        internal AsyncMicroTask() { }

        public AsyncMicroTask(Action taskToRun, Action<Object> taskOnError) : base(taskToRun, taskOnError) { }

        /// <summary>
        /// method: Run
        /// Run(), de la clase base MicroTask
        /// </summary>
        public override void Run()
        {
            // Run returns before the work ends; SafeExecution runs off the main thread, where most
            // Unity APIs are unavailable.
            Thread trabajo = new Thread(SafeExecution);
            trabajo.Start();
        }
    }
}

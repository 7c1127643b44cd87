using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking
{
    /// <summary>
    /// ClassName: Promise
    /// MicroTask que corre una corrutina en un MonoBehaviour; isDone cuando termina.
    /// </summary>
    public class Promise : MicroTask
    {
        private MonoBehaviour mono;
        private Func<Action<object>, IEnumerator> coroutine;

        public bool isDone { get; private set; }

        public Promise(MonoBehaviour mono, Func<Action<object>, IEnumerator> coroutine, Action<object> taskOnError)
        {
            this.mono = mono;
            this.coroutine = coroutine;
            this.taskOnError = taskOnError;
        }

        public override void Run()
        {
            mono.StartCoroutine(Wait());
        }

        private IEnumerator Wait()
        {
            yield return mono.StartCoroutine(coroutine(taskOnError));
            isDone = true;
        }
    }
}

using System;
using System.Collections;
using UnityEngine;

namespace Zaltanix.Kernel.Tasking
{
    public static class MicroTaskFactory
    {
        public static Promise CreateCoroutineMicroTask(MonoBehaviour mono, Func<Action<object>, IEnumerator> coroutine, Action<object> taskOnError)
        {
            return new Promise(mono, coroutine, taskOnError);
        }
    }
}

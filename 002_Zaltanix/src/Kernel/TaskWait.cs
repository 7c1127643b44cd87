/*
 * Task step that completes once secondsToWait seconds have passed, timed by a coroutine with
 * WaitForSeconds, which follows Unity's scaled time.
 */
using System.Collections;
using zaltanix.taskmanager;
using UnityEngine;
using Task = zaltanix.taskmanager.Task;

namespace zaltanix.kernel
{
    public class TaskWait : Task
    {
        public float secondsToWait;

        protected override void DoStart()
        {
            StartCoroutine(Wait());
        }

        IEnumerator Wait()
        {
            yield return new WaitForSeconds(secondsToWait);
            Complete();
        }
    }
}

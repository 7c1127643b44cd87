/*
 * Runs its DoStartCache work only on the first start; after Complete has run once, each later
 * start completes at once without redoing that work.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.kernel
{
    public class TaskCacheable : Task
    {
        protected bool alreadyCompleted;

        protected override void DoStart()
        {
            if (alreadyCompleted)
                base.Complete();
            else
                DoStartCache();
        }

        protected virtual void DoStartCache()
        {
        }

        public override void Complete()
        {
            alreadyCompleted = true;
            base.Complete();
        }
    }
}

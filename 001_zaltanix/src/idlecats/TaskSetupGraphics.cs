/*
 * Task that requests a 60 fps frame rate and keeps the screen from sleeping, then completes.
 */
using zaltanix.taskmanager;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class TaskSetupGraphics : Task
    {
        protected override void DoStart()
        {
            Application.targetFrameRate = 60;
            Screen.sleepTimeout = SleepTimeout.NeverSleep;

            Complete();
        }
    }
}

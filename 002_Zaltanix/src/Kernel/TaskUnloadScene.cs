/*
 * Task step that unloads the scene named in sceneName if it is loaded, and otherwise completes at
 * once. The unload runs in a coroutine that checks once per frame until the operation is done. It
 * then starts a memory cleanup and completes.
 */
using zaltanix.taskmanager;

using UnityEngine;
using UnityEngine.SceneManagement;

using System;
using System.Collections;

using Task = zaltanix.taskmanager.Task;

namespace zaltanix.kernel
{
    public class TaskUnloadScene : Task
    {
        public string sceneName;

        protected override void DoStart()
        {
            Scene sceneToUnload = SceneManager.GetSceneByName(sceneName);
            if (sceneToUnload.isLoaded)
            {
                StartCoroutine(UnloadAndWait(sceneToUnload));
            }
            else
            {
                Complete();
            }
        }

        IEnumerator UnloadAndWait(Scene scene)
        {
            AsyncOperation loadOp = SceneManager.UnloadSceneAsync(scene);
            while (!loadOp.isDone)
            {
                yield return null;
            }

            // CleanMemory first waits for the end of the frame, so the task completes before
            // garbage collection and the unloading of unused assets run.
            StartCoroutine("CleanMemory");
            Complete();
        }

        IEnumerator CleanMemory()
        {
            yield return new WaitForEndOfFrame();

            GC.Collect();
            Resources.UnloadUnusedAssets();
        }
    }
}

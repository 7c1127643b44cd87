using Zaltanix.Kernel;
using Zaltanix.Kernel.Tasking;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Zaltanix.Core.Game.Bundles
{

    //Representa un repositorio con una serie de assets.
    public class BundleRepository
    {
        private RepositoryConfig config;

        private UnityWebRequest www = null;
        private AssetBundle assetBundle = null;

        /// <summary>
        /// Starts true so Initialized stays false until a download succeeds.
        /// </summary>
        private bool error = true;

        public BundleRepository(RepositoryConfig config)
        {
            this.config = config;
        }

        /// <summary>
        /// Devuelve el nombre del bundle.
        /// </summary>
        public string Name
        {
            get { return config.bundleName != null ? config.bundleName : string.Empty; }
        }

        /// <summary>
        /// Devuelve la version del bundle.
        /// </summary>
        public uint Version
        {
            get { return config.version; }
        }

        /// <summary>
        /// Devuelve si el repositorio esta inicializado, true si lo esta, false si no.
        /// </summary>
        public bool Initialized
        {
            get { return !error; }
        }

        /// <summary>
        /// Devuelve una task de tipo Promise que carga los assets del repositorio.
        /// </summary>
        /// <returns>La task de tipo Promise.</returns>
        public Zaltanix.Kernel.Tasking.Promise InitializeRepositoryTask()
        {
            return MicroTaskFactory.CreateCoroutineMicroTask(config.monoB, DownloadBundle, config.taskOnError);
        }

        /// <summary>
        /// Corrutina de carga del bundle.
        /// </summary>
        /// <param name="taskOnError">Action que se llamara si se produce un error.</param>
        public IEnumerator DownloadBundle(Action<object> taskOnError)
        {
            // Waits until Unity's cache system is ready, because the hash-based request goes
            // through the cache.
            while (!Caching.ready)
            {
                yield return null;
            }
            // The hash and crc come from the config; a CRC mismatch makes the request fail.
            www = UnityWebRequestAssetBundle.GetAssetBundle(config.url, config.hash, config.crc);
            yield return www.Send();
            // On failure the error callback gets an Exception naming the URL, and assetBundle
            // stays null, so every getter returns null.
            if (www.error != null)
            {
                error = true;
                taskOnError(new Exception("WWW download had an error:" + www.error + " (url:" + config.url + ")"));
            }
            else
            {
                error = false;
                assetBundle = ((DownloadHandlerAssetBundle)www.downloadHandler).assetBundle;
            }

            // Disposed on both paths; once www is null, Progress reads 0 again.
            www.Dispose();
            www = null;
        }

        /// <summary>
        /// Obtien los nombres de los assets.
        /// </summary>
        /// <returns>Devuele una lista con los nombres de los assets.</returns>
        public string[] GetAssetNames()
        {
            // Throws if called before a successful download, since assetBundle is still null.
            return assetBundle.GetAllAssetNames();
        }

        /// <summary>
        /// Obtiene una referencia a un GameObject que bundle con el nombre determinado.
        /// </summary>
        /// <param name="name">Nombre del recurso.</param>
        /// <returns>Referencia al gameobject, si no existe es nulo.</returns>
        public GameObject GetResourceByName(string name)
        {
            if (assetBundle != null && assetBundle.Contains(name))
            {
                // An asset with that name that is not a GameObject yields null because of the as
                // cast.
                return assetBundle.LoadAsset(name) as GameObject;
            }
            return null;
        }
        
        /// <summary>
        /// Obtiene una referencia a un tipo de objeto especificado en T que contiene el bundle con el nombre determinado.
        /// </summary>
        /// <typeparam name="T">Tipo de objeto que debe buscar</typeparam>
        /// <param name="name">Nombre del recurso.</param>
        /// <returns>Referencia al objeto del tipo solicitado, si no existe es nulo.</returns>
        public T GetResourceByType<T>(string name) where T : UnityEngine.Object
        {
            if (assetBundle != null && assetBundle.Contains(name))
            {
                return  assetBundle.LoadAsset<T>(name);
            }
            return null;
        }
        
        /// <summary>
        /// Obtiene una referencia a todos los objetos del tipo especificado en T que puee haber en el bundle
        /// </summary>
        /// <typeparam name="T">Tipo de objeto que debe buscar</typeparam>
        /// <returns>Array de objetos del tipo solicitado, si no existe es nulo.</returns>
        public T[] GetResourcesByType<T>() where T: UnityEngine.Object
        {
            if (assetBundle != null)
            {
                return assetBundle.LoadAllAssets<T>();
            }
            return null;
        }

        /// <summary>
        /// Libera el espacio de memoria de los recursos del bundle.
        /// </summary>
        public void FreeResources()
        {
            if (assetBundle != null)
            {
                // Passing false keeps already loaded assets alive and releases only the bundle's
                // own data.
                assetBundle.Unload(false);
            }
        }

        /// <summary>
        /// Reports progress only while a request is in flight; it reads 0 both before and after.
        /// </summary>
        public float Progress
        {
            get { return www != null ? www.downloadProgress : 0; }
        }
    }
}

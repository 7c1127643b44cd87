using Zaltanix.Kernel;
using Zaltanix.Kernel.Tasking;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

namespace Zaltanix.Core.Game.Bundles
{
    //Repositorio de bundles.
    public class BundleRepositories
    {
        /// <summary>
        /// Keyed by RepositoryConfig.bundleName, so a name holds at most one repository. A null
        /// name throws from the dictionary lookups below.
        /// </summary>
        private Dictionary<string, BundleRepository> bundles = new Dictionary<string, BundleRepository>();

        public BundleRepositories()
        {
        }

        /// <summary>
        /// Crear y añadir un repositorio al sistema.
        /// </summary>
        /// <param name="config">La configuracion del repositorio.</param>
        /// <returns>Repositorio recien creado.</returns>
        public BundleRepository CreateNewBundleRepositoryWithConfig(RepositoryConfig config)
        {
            // A duplicate name returns null and leaves the existing repository in place, so
            // callers must check the result.
            if (!bundles.ContainsKey(config.bundleName))
            {
                BundleRepository repoLoader = new BundleRepository(config);
                bundles.Add(config.bundleName, repoLoader);
                return repoLoader;
            }

            return null;
        }

        /// <summary>
        /// Comprueba si el repo esta cargado.
        /// </summary>
        /// <param name="name">Nombre del repo.</param>
        /// <returns>True cargado, false no.</returns>
        public bool IsRepositoryInitializated(string name)
        {
            // The null check is needed because Dictionary.ContainsKey throws on a null key.
            if (!string.IsNullOrEmpty(name) && bundles.ContainsKey(name))
            {
                return bundles[name].Initialized;
            }

            return false;
        }

        /// <summary>
        /// Borrar un bundle.
        /// </summary>
        public bool UnloadRepository(string name)
        {
            // Only drops the entry; the bundle's loaded data is not unloaded here, so call
            // FreeBundleResourcesByName first when that is wanted.
            return bundles.Remove(name);
        }

        /// <summary>
        /// Recogida de recurso de un bundle.
        /// </summary>
        /// <param name="bundleName">Nombre del bundle.</param>
        /// <param name="resourceName">Nombre del recurso.</param>
        /// <returns>Referencia al recurso si existe, si no nulo.</returns>
        public GameObject GetResourceFromBundle(string bundleName, string resourceName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourceByName(resourceName);
            }
            return null;
        }
        
        /// <summary>
        /// Recogida de recurso de un bundle.
        /// </summary>
        /// <param name="bundleName">Nombre del bundle.</param>
        /// <param name="resourceName">Nombre del recurso.</param>
        /// <returns>Referencia al recurso de tipo T si existe, si no nulo.</returns>
        public T GetResourceFromBundle<T>(string bundleName, string resourceName) where T : UnityEngine.Object
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourceByType<T>(resourceName);
            }
            return null;
        }

        /// <summary>
        /// Recupera todos los recursos del bundle que coinciden con el tipo especificado en T
        /// </summary>
        /// <typeparam name="T">Un UnityEngine.Object, Prefab, Sprite etc. </typeparam>
        /// <param name="bundleName">Nombre del bundle a recuperar. Si no existe en la lista de bundles, devolverá NULL</param>
        public T[] GetResourcesFromBundle<T>(string bundleName) where T: UnityEngine.Object
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].GetResourcesByType<T>();
            }
            return null;
        }

        /// <summary>
        /// Recupera todos los recursos del bundle que cuenta con el componente T
        /// </summary>
        /// <typeparam name="T">Un UnityEngine.Object con un componente asociado </typeparam>
        /// <param name="bundleName">Nombre del bundle a recuperar. Si no existe en la lista de bundles, devolverá NULL</param>
        public List<GameObject> GetResourcesFromBundleWithComponent<T>(string bundleName) where T : UnityEngine.Object
        {
            // Unlike the other getters, this requires a finished download, and it returns an empty
            // list, never null, for an unknown or uninitialized bundle.
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null && bundles[bundleName].Initialized) 
            {
                GameObject[] prefabs = bundles[bundleName].GetResourcesByType<GameObject>();
                List<GameObject> prefabsWithComponent = new List<GameObject>();
                for (int i = 0; i < prefabs.Length; i++)
                {
                    if(prefabs[i].GetComponent<T>() != null)
                    {
                        prefabsWithComponent.Add(prefabs[i]);
                    }
                }
                return prefabsWithComponent;
            }
            return new List<GameObject>();
        }

        /// <summary>
        /// Libera el espacio en memoria de los recursos de un bundle por nombre.
        /// </summary>
        /// <param name="bundleName">Nombre del bundle.</param>
        public void FreeBundleResourcesByName(string bundleName)
        {
            if (bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                bundles[bundleName].FreeResources();
            }
        }

        /// <summary>
        /// Libera el espacio en memoria de los recursos de todos los bundles.
        /// </summary>
        public void FreeBundlesResources()
        {
            // Frees every bundle's data but keeps all entries registered.
            foreach (BundleRepository bundle in bundles.Values)
            {
                bundle.FreeResources();
            }
        }

        /// <summary>
        /// Returns 0 for an unknown name, which looks the same as a request that has not started.
        /// </summary>
        public float GetBundleProgress(string bundleName)
        {
            if(bundles.ContainsKey(bundleName) && bundles[bundleName] != null)
            {
                return bundles[bundleName].Progress;
            }

            return 0;
        }

    }
}

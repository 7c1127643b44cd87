using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Zaltanix.Core.Game.Utils.Pools
{
    // Pool.cs
    // Generic Pool class. Provide pooled elements of the type declared in its
    // instance.
    public class Pool<T> : MonoBehaviour
        where T : MonoBehaviour
    {
        [Header("Injection")]
        public SceneContext sceneContext;

        [Header("Parameters")]
        public Vector3 pooledPosition;

        public int initialElements;

        [Header("References")]
        public Transform pooledParent;

        [Header("Resources")]
        public T prefab;

        public List<PoolElement> pooledElements;

        /// <summary>
        /// Expand needs this container, so injection or Initialize must run before the first Expand
        /// or Provide. A scene context set in the inspector replaces the injected container.
        /// </summary>
        [Inject(Id = "MainContainer")]
        private DiContainer _zenject;

        // Define a functional Pool with a fixed number of backup elements.
        public virtual void Initialize()
        {
            // Check if the scene context is present.
            if (sceneContext != null)
                _zenject = sceneContext.Container;

            // Resets elements already listed on the component to free and parks them under
            // pooledParent. Their active state is left as it is, unlike Register, which
            // deactivates.
            for (int i = 0; i < pooledElements.Count; i++)
            {
                PoolElement pooledElement = pooledElements[i];
                pooledElement.isUsed = false;
                pooledElement.sceneObject.transform.position = pooledPosition;
                pooledElement.sceneObject.transform.SetParent(pooledParent);
            }

            // Expand the Pool up to the initial number of elements.
            Expand(initialElements - pooledElements.Count);
        }

        // Register element into the Pool.
        public bool Register(T obj)
        {
            // Always returns true. Every registered element starts free and inactive at
            // pooledPosition.
            PoolElement pooledElement = new PoolElement() {
                sceneObject = obj,
                isUsed = false
            };

            obj.transform.position = pooledPosition;
            obj.transform.SetParent(pooledParent);
            obj.gameObject.SetActive(false);

            pooledElements.Add(pooledElement);

            return true;
        }

        // Unregister element from the Pool.
        public bool Unregister(T obj)
        {
            // Only the first matching entry is removed and its GameObject destroyed. Removing
            // inside the loop is fine because the method returns at once.
            for (int i = 0; i < pooledElements.Count; i++)
            {
                PoolElement currentPooledElement = pooledElements[i];

                if (currentPooledElement.sceneObject == obj)
                {
                    pooledElements.Remove(currentPooledElement);
                    Destroy(obj.gameObject);

                    return true;
                }
            }

            return false;
        }

        // Provide a free element.
        public T Provide()
        {
            // Free elements are reused in registration order. When none is free, the pool grows by
            // one, so Provide never refuses a request.
            PoolElement freePooledElement = FindFree();

            // If no free elements, expand the Pool.
            if (freePooledElement == null)
            {
                T newObject = Expand();
                freePooledElement = Find(newObject);
            }

            // Mark the element as being used.
            freePooledElement.isUsed = true;
            freePooledElement.sceneObject.gameObject.SetActive(true);

            T result = freePooledElement.sceneObject;

            return result;
        }

        // Provide a new element able to handle an operation.
        public T Expand()
        {
            T element = _zenject.InstantiatePrefab(prefab).GetComponent<T>();
            Register(element);
            
            // Register appends, so the last entry is the element just created.
            return pooledElements[pooledElements.Count - 1].sceneObject;
        }

        // Provide a number of new elements to expand the Pool.
        public void Expand(int amount)
        {
            // A zero or negative amount adds nothing. For example, Initialize with initialElements
            // 3 and 5 listed elements never shrinks the pool.
            for (int i = 0; i < amount; i++)
                Expand();
        }

        // Free an element and return it to the Pool.
        public bool Free(T obj)
        {
            // An object that was never registered is left untouched and returns false. Freeing an
            // already free element just resets it again.
            PoolElement pooledElement = Find(obj);
            if (pooledElement != null)
            {
                pooledElement.isUsed = false;
                pooledElement.sceneObject.gameObject.SetActive(false);
                pooledElement.sceneObject.transform.SetParent(pooledParent);
                pooledElement.sceneObject.transform.position = pooledPosition;

                return true;
            }

            return false;
        }

        // Free all used elements in the Pool.
        public void FreeAll()
        {
            // Every registered element is freed, including ones already free.
            List<T> freedElements = new List<T>();

            for (int i = 0; i < pooledElements.Count; i++)
                freedElements.Add(pooledElements [i].sceneObject);

            for (int i = 0; i < freedElements.Count; i++)
                Free(freedElements[i]);
        }

        // Find the pool element by scene object.
        private PoolElement Find(T obj)
        {
            // Linear search using Unity object equality. Returns the first match, or null.
            for (int i = 0; i < pooledElements.Count; i++)
                if (pooledElements[i].sceneObject == obj)
                    return pooledElements[i];

            return null;
        }

        // Find the first PooledElment free.
        private PoolElement FindFree()
        {
            for (int i = 0; i < pooledElements.Count; i++)
                if (!pooledElements[i].isUsed)
                    return pooledElements[i];

            return null;
        }

        /// <summary>
        /// Serializable so pooledElements can be filled in the inspector before Initialize runs.
        /// </summary>
        [System.Serializable]
        public class PoolElement
        {
            public T sceneObject;
            public bool isUsed;
        }
    }
}

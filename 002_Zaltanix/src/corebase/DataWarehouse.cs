/*
 * Stores models by string id and tracks which models still have unresolved references. Register
 * adds a model and also puts it in the FailedElements queue. A resolve pass calls the overridable
 * ResolveReferences(T) on a model and takes it out of the queue when the call returns true;
 * otherwise the model stays queued for later retries through ResolveFailed or ResolvePending.
 * Subclasses supply the real resolution logic, and the base version accepts every model.
 * Enumerating the warehouse walks the stored values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zaltanix.Core.Game.Base.Warehouses;
using Zaltanix.Core.Game.Utils;
using zaltanix.corebase.user;
using UnityEngine;

namespace zaltanix.corebase
{
    public class DataWarehouse<T> : IWarehouse<T>
    {
        private readonly Dictionary<string, T> dictionary;
        /// <summary>
        /// Models whose references are not resolved yet, kept in retry order. Every newly
        /// registered model starts in this queue.
        /// </summary>
        public readonly LinkedQueue<T> FailedElements;

        protected DataWarehouse()
        {
            dictionary = new Dictionary<string, T>();
            FailedElements = new LinkedQueue<T>();
        }

        /// <summary>
        /// A duplicate id is logged and ignored, so the first model stays and is not queued a
        /// second time.
        /// </summary>
        public virtual void Register(string id, T model)
        {
            if (dictionary.ContainsKey(id))
            {
                Debug.LogWarning("#Warehouse# Model element with id " + id + " is already in warehouse " + this);
            }
            else
            {
                dictionary.Add(id, model);
                FailedElements.Enqueue(model);
            }
        }

        public void Unregister(string id)
        {
            if (!dictionary.ContainsKey(id))
            {
                Debug.LogWarning("#Warehouse# Model elemen with id " + id + " is not registered in the warehouse " + this);
            }
            else
            {
                // The model is read before it is removed so that it can also be dropped from the
                // pending queue.
                T model = this.dictionary[id];
                dictionary.Remove(id);
                FailedElements.Remove(model);
            }
        }

        public void RegisterAndResolve(string id, T model){
            Register(id, model);
            ResolveReferences(id);
        }

        /// <summary>
        /// A null id returns default instead of reaching the dictionary, and an unknown id also
        /// gives default through TryGetValue.
        /// </summary>
        public T Find(string id)
        {
            if (id == null)
            {
                return default(T);
            }

            T model;
            dictionary.TryGetValue(id, out model);
            return model;
        }

        /// <summary>
        /// The filter is evaluated lazily, as the caller iterates, so adding or removing entries
        /// during that iteration makes the dictionary enumerator throw.
        /// </summary>
        public IEnumerable<T> Find(Func<T, bool> filter)
        {
            foreach (KeyValuePair<string, T> pair in dictionary)
            {
                T element = pair.Value;
                if (filter(element))
                {
                    yield return element;
                }
            }
        }

        public void Clear()
        {
            dictionary.Clear();
            FailedElements.Clear();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return dictionary.Values.GetEnumerator();
        }

        /// <summary>
        /// Resolves one model and then retries every queued failure. If the model fails here it
        /// stays queued, so ResolveFailed tries it a second time, and success in that pass turns
        /// the result back to true. The result is true if either the model resolved or the retry
        /// pass cleared the whole queue.
        /// </summary>
        public bool ResolveReferences(string id)
        {
            bool resolvedCorrectly = true;
            T model = Find(id);
            if (!ResolveReferences(model))
            {
                resolvedCorrectly = false;
            }
            else
            {
                FailedElements.Remove(model);
            }

            if (ResolveFailed())
            {
                resolvedCorrectly = true;
            }

            return resolvedCorrectly;
        }

        /// <summary>
        /// Rebuilds the queue from scratch. It clears the queue, tries every stored model once and
        /// queues the failures. Those failures then get one more pass, and the result is true if
        /// everything resolved the first time or that second pass emptied the queue.
        /// </summary>
        public bool ResolveAllReferences()
        {
            bool resolvedCorrectly = true;
            FailedElements.Clear();

            foreach (KeyValuePair<string, T> pair in dictionary)
            {
                if (!ResolveReferences(pair.Value))
                {
                    resolvedCorrectly = false;
                    FailedElements.Enqueue(pair.Value);
                }
            }

            if (!resolvedCorrectly && ResolveFailed())
            {
                resolvedCorrectly = true;
            }

            return resolvedCorrectly;
        }

        /// <summary>
        /// Runs at most two retry passes over the queue and returns true as soon as one pass leaves
        /// nothing failing.
        /// </summary>
        public bool ResolvePending()
        {
            bool resolvedCorrectly = ResolveFailed();

            if (!resolvedCorrectly && ResolveFailed())
            {
                resolvedCorrectly = true;
            }

            return resolvedCorrectly;
        }

        /// <summary>
        /// Override point for subclasses; the base version treats every model as resolved.
        /// </summary>
        protected virtual bool ResolveReferences(T model)
        {
            return true;
        }

        /// <summary>
        /// The count is read before the loop so that models re-queued during this pass are not
        /// retried again in the same pass. Each queued model gets exactly one attempt, and models
        /// that fail go back to the end in their original order. For example, with A and B queued
        /// where only B resolves, A is tried once and the queue ends as A.
        /// </summary>
        public bool ResolveFailed()
        {
            bool resolvedCorrectly = true;
            int numToResolve = FailedElements.Count;

            for (int i = 0; i < numToResolve; i++)
            {
                T model = FailedElements.Dequeue();
                if (!ResolveReferences(model))
                {
                    FailedElements.Enqueue(model);
                    resolvedCorrectly = false;
                }
            }

            return resolvedCorrectly;
        }

        /// <summary>
        /// Exposes the protected hook through the interface, so callers that use the interface get
        /// the subclass override.
        /// </summary>
        bool IWarehouse<T>.ResolveReferences(T model)
        {
            return ResolveReferences(model);
        }
    }
}

/*
 * Stores models in a list, which keeps insertion order for index-based loops, and in a dictionary
 * by id for lookups. AddModel and RemoveModel update both.
 */
using System.Collections.Generic;
using zaltanix.corebase;
using UnityEngine;

namespace zaltanix.idlecats
{
    public class ModelManager<ModelType> where ModelType:IModelType
    {
        public Dictionary<int, ModelType> modelFromId = new Dictionary<int, ModelType>();
        public List<ModelType> models = new List<ModelType>();
      
        public void Clear()
        {
            modelFromId.Clear();
            models?.Clear();
        }
        
        /// <summary>
        /// Returns default(ModelType), which is null for reference types, when the id is unknown.
        /// </summary>
        public ModelType GetModel(int id)
        {
            if (modelFromId.ContainsKey(id))
            {       
                return modelFromId[id];
            }

            return default(ModelType);  
        }

        public bool HasModel(int id)
        {
            return modelFromId.ContainsKey(id);
        }
        
        /// <summary>
        /// Ids must be unique, because Dictionary.Add throws ArgumentException for a duplicate id.
        /// </summary>
        public void AddModel(ModelType model)
        {
            models.Add(model);
            modelFromId.Add(model.id, model);
        }
        
        /// <summary>
        /// Unknown ids are ignored. List.Remove drops the first element equal to the stored model.
        /// </summary>
        public void RemoveModel(int id)
        {
            if (modelFromId.ContainsKey(id))
            {
                var model = modelFromId[id];
                models.Remove(model);
                modelFromId.Remove(id);
            }
        }

    }
}

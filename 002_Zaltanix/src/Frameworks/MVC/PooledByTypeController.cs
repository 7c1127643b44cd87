using System.Collections.Generic;
using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    // Holds a pool per view type, found by the view type's name.
    public class PooledByTypeController : MonoBehaviour
    {
        public List<GenericPooledController> pools = new List<GenericPooledController>();

        public void Initialize()
        {
            foreach (GenericPooledController pool in pools)
                pool.Initialize();
        }

        public GenericPooledController FindPool(string name)
        {
            return pools.Find(pool => pool.ViewType == name);
        }
    }
}

/*
 * Holds a serializable count of silos.
 */
using System;

namespace zaltanix.idlecats
{
    [Serializable]
    public class SilosModel
    {
        public int silos;
    }
}

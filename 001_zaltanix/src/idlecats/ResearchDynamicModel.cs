/*
 * Mutable per-player state of one research: id, template key and level.
 */
using Newtonsoft.Json;

namespace zaltanix.idlecats
{
    public class ResearchDynamicModel
    {
        public int id;

        public string templateId;
        
        public int level;
    }
}

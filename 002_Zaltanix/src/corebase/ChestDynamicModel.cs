/*
 * Holds a chest's saved state: its identity, template, arena, and whether it is opening and
 * between which times.
 */
using System;

namespace zaltanix.corebase
{
    public class ChestDynamicModel
    {
        public string id;
        public string templateId;
        public string arena;
        public bool isOpening;
        public DateTime startOpenTime;
        public DateTime finishOpenTime;
    }
}

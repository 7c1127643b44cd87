/*
 * Body of an inbox message: its text, gacha prizes listed as loot, and free-form string key-value
 * extras.
 */
using System.Collections.Generic;
using zaltanix.coreserver.calls.gachas;

namespace Zaltanix.Core.Game.Base.Model.Inbox
{
    public class BodyType
    {
        public TextType text;
        public GachaPrizesModel[] loot;
        public Dictionary<string, string> extra = new Dictionary<string, string>();
    }
}

/*
 * Model carrying an Id and a text value.
 */
using Zaltanix.Frameworks.MVC;

namespace zaltanix.game
{
    public class LevelData : IModel
    {
        public string Id { get; set; }
        public string text;
    }
}

using Zaltanix.Frameworks.MVC;

namespace Zaltanix.Core.Game.Arenas
{
    public class Arena : IModel
    {
        public Arena(ArenaStaticModel template)
        {
            Template = template;
        }

        public string Id { get { return Template.id; } set { Template.id = value; } }

        public ArenaStaticModel Template { get; private set; }
    }
}

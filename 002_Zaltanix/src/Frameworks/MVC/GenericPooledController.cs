using EnhancedUI.EnhancedScroller;
using UnityEngine;
using Zaltanix.Core.Game.Utils.Pools;

namespace Zaltanix.Frameworks.MVC
{
    // A pool of views of one type (the prefab's); gives a scroller a free view showing the model and takes it back.
    public class GenericPooledController : Pool<MonoBehaviour>, IEnhancedScrollerCellController
    {
        public string ViewType { get { return prefab.GetType().Name; } }

        public MonoBehaviour Provide(IModel model)
        {
            MonoBehaviour view = Provide();
            IView modelView = view as IView;
            if (modelView != null)
                modelView.Refresh(model);
            return view;
        }

        public IEnhancedScrollerCellView GetCellView(object model)
        {
            return Provide(model as IModel) as IEnhancedScrollerCellView;
        }

        public void ReleaseCellView(IEnhancedScrollerCellView cellView)
        {
            Free(cellView as MonoBehaviour);
        }
    }
}

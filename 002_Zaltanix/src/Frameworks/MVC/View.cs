using UnityEngine;

namespace Zaltanix.Frameworks.MVC
{
    public interface IView
    {
        void Refresh(IModel model);
    }

    // A view shows one model; its controller (or its pool) hands the model over with Refresh.
    public abstract class View<T> : MonoBehaviour, IView where T : IModel
    {
        public T Model { get; private set; }

        public void Refresh(T model)
        {
            Model = model;
            Show(model);
        }

        void IView.Refresh(IModel model)
        {
            Refresh((T) model);
        }

        protected abstract void Show(T model);
    }
}

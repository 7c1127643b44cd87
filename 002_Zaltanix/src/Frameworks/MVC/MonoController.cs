using System;
using UnityEngine;
using Zenject;

namespace Zaltanix.Frameworks.MVC
{
    // A controller on the scene with the view set in the inspector (InitialView).
    public abstract class MonoController<TModel, TView> : MonoBehaviour, IInitializable, IDisposable
        where TModel : IModel
        where TView : View<TModel>
    {
        public TView InitialView;

        public TView View { get; private set; }

        public virtual void Initialize()
        {
            View = InitialView;
        }

        public abstract void Dispose();

        public void Show(TModel model)
        {
            View.Refresh(model);
        }
    }
}

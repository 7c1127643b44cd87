// Replacement for Zenject (Factory<TValue>, Factory<P1, P2, TValue>): factories bound with BindFactory that create their product through the container, so it is injected.
using System;
using System.Collections.Generic;

namespace Zenject
{
    public abstract class FactoryBase
    {
        internal DiContainer Container;
        internal Type Product;

        internal object Make(List<(Type type, object value)> args) => Container.Instantiate(Product, args, null);
    }

    public class Factory<TValue> : FactoryBase
    {
        public virtual TValue Create() => (TValue)Make(null);
    }

    public class Factory<P1, P2, TValue> : FactoryBase
    {
        public virtual TValue Create(P1 param1, P2 param2) => (TValue)Make(new List<(Type, object)> { (typeof(P1), param1), (typeof(P2), param2) });
    }
}

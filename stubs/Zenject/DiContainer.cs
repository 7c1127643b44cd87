// Replacement for Zenject (DiContainer, its fluent binders, [Inject]): a small working dependency-injection container written from the game's calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Parameter)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
        public bool Optional { get; set; } // left as it is when nothing is bound
    }

    class Binding
    {
        public DiContainer Container;
        public Type[] Contracts;
        public object Id;
        public Type Concrete, WhenInto;
        public bool HasInstance, FromResolve, Single, Cached, NonLazy;
        public object Instance;
        public Func<Binding, object> Make;

        public object Get()
        {
            if (HasInstance) return Instance;
            if (Single && !FromResolve && Make == null) return Container.Single(Concrete);
            Action<object> keep = Single || Cached ? o => { Instance = o; HasInstance = true; } : null;
            object value = Make != null ? Make(this) : FromResolve ? Container.Resolve(Concrete, null, null) : Container.Instantiate(Concrete, null, keep);
            keep?.Invoke(value);
            return value;
        }
    }

    public class DiContainer
    {
        const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly DiContainer parent;
        readonly List<Binding> bindings = new List<Binding>();
        readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public DiContainer(DiContainer parent = null)
        {
            this.parent = parent;
            Bind<DiContainer>().FromInstance(this);
        }

        Binding Add(Type[] contracts, Type concrete)
        {
            var b = new Binding { Container = this, Contracts = contracts, Concrete = concrete };
            bindings.Add(b);
            return b;
        }

        public ConcreteIdBinderGeneric<T> Bind<T>() => new ConcreteIdBinderGeneric<T>(Add(new[] { typeof(T) }, typeof(T)));

        public ConcreteIdBinderGeneric<T> BindAllInterfacesAndSelf<T>() =>
            new ConcreteIdBinderGeneric<T>(Add(typeof(T).GetInterfaces().Append(typeof(T)).ToArray(), typeof(T)));

        public ConcreteIdBinderGeneric<T> BindInstance<T>(T instance) => Bind<T>().FromInstance(instance);

        public FactoryBinder BindFactory<TValue, TFactory>() where TFactory : Factory<TValue> => BindFactory(typeof(TValue), typeof(TFactory));

        public FactoryBinder BindFactory<P1, P2, TValue, TFactory>() where TFactory : Factory<P1, P2, TValue> => BindFactory(typeof(TValue), typeof(TFactory));

        FactoryBinder BindFactory(Type value, Type factory)
        {
            var b = Add(new[] { factory }, value);
            b.Cached = true;
            b.Make = x =>
            {
                var f = (FactoryBase)x.Container.Instantiate(factory, null, null);
                f.Container = x.Container;
                f.Product = x.Concrete;
                return f;
            };
            return new FactoryBinder(b);
        }

        public T Resolve<T>(object id = null) => (T)Resolve(typeof(T), id, null);

        internal object Single(Type concrete)
        {
            if (!singles.TryGetValue(concrete, out var o)) Instantiate(concrete, null, x => singles[concrete] = o = x);
            return o;
        }

        internal object Resolve(Type type, object id, Type into)
        {
            for (var c = this; c != null; c = c.parent)
            {
                var found = c.bindings.Where(b => b.Contracts.Contains(type) && Equals(b.Id, id) && (b.WhenInto == null || into != null && b.WhenInto.IsAssignableFrom(into))).ToList();
                if (found.Count > 1) found = found.Where(b => b.WhenInto != null).ToList();
                if (found.Count == 1) return found[0].Get();
                if (found.Count > 1) throw new InvalidOperationException($"Zenject: found several bindings of {type} (id {id}) for {into}");
            }
            throw new InvalidOperationException($"Zenject: unable to resolve {type}" + (id != null ? $" with id {id}" : "") + (into != null ? $" while injecting {into}" : ""));
        }

        bool Bound(Type type, object id, Type into)
        {
            for (var c = this; c != null; c = c.parent)
                if (c.bindings.Any(b => b.Contracts.Contains(type) && Equals(b.Id, id) && (b.WhenInto == null || into != null && b.WhenInto.IsAssignableFrom(into)))) return true;
            return false;
        }

        internal List<T> ResolveLocal<T>() => bindings.Where(b => b.Contracts.Contains(typeof(T)) && b.WhenInto == null).Select(b => (T)b.Get()).ToList();

        internal void ResolveRoots()
        {
            foreach (var b in bindings.Where(b => b.NonLazy).ToList()) b.Get();
        }

        public T Instantiate<T>() => (T)Instantiate(typeof(T), null, null);

        internal object Instantiate(Type type, List<(Type type, object value)> args, Action<object> made)
        {
            if (type.IsAbstract) throw new InvalidOperationException($"Zenject: cannot create {type}, it is abstract");
            var ctors = type.GetConstructors(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            var ctor = ctors.Length == 1 ? ctors[0]
                : ctors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? (ctors.Count(c => c.IsPublic) == 1 ? ctors.First(c => c.IsPublic) : ctors.OrderBy(c => c.GetParameters().Length).FirstOrDefault());
            var obj = ctor == null ? Activator.CreateInstance(type)
                : ctor.Invoke(ctor.GetParameters().Select(p => Value(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id, type, args)).ToArray());
            made?.Invoke(obj);
            InjectMembers(obj, args);
            return obj;
        }

        object Value(Type type, object id, Type into, List<(Type type, object value)> args)
        {
            int i = args == null ? -1 : args.FindIndex(a => type.IsAssignableFrom(a.type));
            if (i < 0) return Resolve(type, id, into);
            var value = args[i].value;
            args.RemoveAt(i);
            return value;
        }

        public void Inject(object obj) => InjectMembers(obj, null);

        void InjectMembers(object obj, List<(Type type, object value)> args)
        {
            var into = obj.GetType();
            var chain = new List<Type>();
            for (var t = into; t != null && t != typeof(object); t = t.BaseType) chain.Insert(0, t);
            foreach (var t in chain)
            {
                foreach (var f in t.GetFields(Members))
                    if (f.GetCustomAttribute<InjectAttribute>() is InjectAttribute a && (!a.Optional || Bound(f.FieldType, a.Id, into))) f.SetValue(obj, Value(f.FieldType, a.Id, into, args));
                foreach (var p in t.GetProperties(Members))
                    if (p.GetCustomAttribute<InjectAttribute>() is InjectAttribute a) p.SetValue(obj, Value(p.PropertyType, a.Id, into, args));
            }
            foreach (var t in chain)
                foreach (var m in t.GetMethods(Members))
                    if (m.IsDefined(typeof(InjectAttribute)))
                        m.Invoke(obj, m.GetParameters().Select(p => Value(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id, into, args)).ToArray());
        }

        public void InjectGameObject(GameObject gameObject)
        {
            foreach (var mb in gameObject.GetComponentsInChildren<MonoBehaviour>(true)) Inject(mb);
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            var source = prefab as GameObject ?? ((Component)prefab).gameObject;
            bool active = source.activeSelf;
            source.SetActive(false);
            var clone = UnityEngine.Object.Instantiate(source);
            source.SetActive(active);
            InjectGameObject(clone);
            clone.SetActive(active);
            return clone;
        }
    }

    public class ConcreteIdBinderGeneric<TContract>
    {
        readonly Binding binding;
        internal ConcreteIdBinderGeneric(Binding binding) { this.binding = binding; }

        public ConcreteIdBinderGeneric<TContract> WithId(object id) { binding.Id = id; return this; }
        public ConcreteIdBinderGeneric<TContract> To<TConcrete>() where TConcrete : TContract { binding.Concrete = typeof(TConcrete); return this; }
        public ConcreteIdBinderGeneric<TContract> FromInstance(object instance) { binding.Instance = instance; binding.HasInstance = true; return this; }
        public ConcreteIdBinderGeneric<TContract> FromResolve() { binding.FromResolve = true; return this; }
        public ConcreteIdBinderGeneric<TContract> AsSingle() { binding.Single = true; return this; }
        public ConcreteIdBinderGeneric<TContract> AsCached() { binding.Cached = true; return this; }
        public ConcreteIdBinderGeneric<TContract> WhenInjectedInto<T>() { binding.WhenInto = typeof(T); return this; }
        public void NonLazy() { binding.NonLazy = true; }
    }

    public class FactoryBinder
    {
        readonly Binding binding;
        internal FactoryBinder(Binding binding) { this.binding = binding; }

        public FactoryBinder To<TConcrete>() { binding.Concrete = typeof(TConcrete); return this; }
        public void NonLazy() { binding.NonLazy = true; }
    }
}

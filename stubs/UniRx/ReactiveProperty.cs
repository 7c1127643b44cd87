// Replacement for UniRx (ReactiveProperty<T>, Observable.Empty, Subscribe(Action<T>)): a value that tells its subscribers each change; serialized by Json.NET as the plain value.
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace UniRx
{
    [JsonConverter(typeof(ReactivePropertyJsonConverter))]
    public class ReactiveProperty<T> : IObservable<T>
    {
        T _value;
        readonly List<IObserver<T>> _observers = new List<IObserver<T>>();

        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { _value = initialValue; }

        public T Value
        {
            get => _value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(_value, value)) return;
                _value = value;
                foreach (var o in _observers.ToArray()) o.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            _observers.Add(observer);
            observer.OnNext(_value);
            return new Subscription(() => _observers.Remove(observer));
        }

        public override string ToString() => _value == null ? "null" : _value.ToString();
    }

    public static class Observable
    {
        public static IObservable<T> Empty<T>() => new EmptyObservable<T>();

        class EmptyObservable<T> : IObservable<T>
        {
            public IDisposable Subscribe(IObserver<T> observer) { observer.OnCompleted(); return new Subscription(null); }
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new ActionObserver<T>(onNext));

        class ActionObserver<T> : IObserver<T>
        {
            readonly Action<T> _onNext;
            public ActionObserver(Action<T> onNext) { _onNext = onNext; }
            public void OnNext(T value) => _onNext(value);
            public void OnError(Exception error) => throw error;
            public void OnCompleted() { }
        }
    }

    class Subscription : IDisposable
    {
        Action _dispose;
        public Subscription(Action dispose) { _dispose = dispose; }
        public void Dispose() { _dispose?.Invoke(); _dispose = null; }
    }

    public class ReactivePropertyJsonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType.IsGenericType && objectType.GetGenericTypeDefinition() == typeof(ReactiveProperty<>);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var property = existingValue ?? Activator.CreateInstance(objectType);
            objectType.GetProperty("Value").SetValue(property, serializer.Deserialize(reader, objectType.GetGenericArguments()[0]));
            return property;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => serializer.Serialize(writer, value.GetType().GetProperty("Value").GetValue(value));
    }
}

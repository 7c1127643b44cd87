/*
 * Contract that builds a T from a Json.NET JObject and exposes the JsonConverter to use.
 */
using System;
using Newtonsoft.Json;

namespace zaltanix.json
{
    public interface IJsonCreationConverter<T>
    {
        T Create(Type objectType, Newtonsoft.Json.Linq.JObject jObject);

        JsonConverter Converter { get; }
    }
}

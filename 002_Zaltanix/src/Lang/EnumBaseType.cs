using System;
using System.Reflection;

namespace Zaltanix.Lang
{
    // Base of the string enums (ItemType, ItemCategory...): each value is a public static readonly field of its class.
    public abstract class EnumBaseType
    {
        public string Name { get; private set; }

        protected EnumBaseType(string name)
        {
            Name = name;
        }

        public virtual EnumBaseType GetDefaultValue()
        {
            return null;
        }

        public override string ToString()
        {
            return Name;
        }

        // Parses a value of a string enum (unknown names give its default value) or of a C# enum (unknown names give default(T)).
        public static T Parse<T>(string value)
        {
            Type type = typeof(T);
            if (type.IsEnum)
            {
                object result;
                return Enum.TryParse(type, value, out result) ? (T) result : default(T);
            }

            if (!typeof(EnumBaseType).IsAssignableFrom(type))
                throw new EnumBaseParseException("Type " + type.Name + " is not an enum");

            EnumBaseType defaultValue = null;
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                EnumBaseType element = field.GetValue(null) as EnumBaseType;
                if (field.FieldType != type || element == null)
                    continue;
                if (element.Name == value)
                    return (T) (object) element;
                if (defaultValue == null)
                    defaultValue = element.GetDefaultValue();
            }

            return (T) (object) defaultValue;
        }

        public static T[] Parse<T>(string[] values)
        {
            return Parse<T, T>(values);
        }

        public static U[] Parse<T, U>(string[] values) where T : U
        {
            if (values == null)
                return new U[0];

            U[] result = new U[values.Length];
            for (int i = 0; i < values.Length; i++)
                result[i] = Parse<T>(values[i]);
            return result;
        }
    }
}

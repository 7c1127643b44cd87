using System;

namespace Zaltanix.Core.Game.Utils.ExtensionMethods
{
    public static class ObjectExtensions
    {
        // Also true for a destroyed Unity object, which compares equal to null.
        public static bool IsNull(this object obj)
        {
            return obj == null || obj.Equals(null);
        }

        public static T ToEnum<T>(this string value, T defaultValue) where T : struct
        {
            T result;
            return !string.IsNullOrEmpty(value) && Enum.TryParse(value, true, out result) ? result : defaultValue;
        }
    }
}

/*
 * Flag and attribute helpers for enums. Has, Is, Add and Remove unbox both values as int, so they
 * work only for int-backed enums. For other types, Has and Is return false, and Add and Remove
 * throw ArgumentException wrapping the unboxing error. The remaining methods read attributes from
 * enum fields by reflection.
 */
using System.ComponentModel;

namespace Torsavex.CES.API.Core.Domain.Extensions
{
    public static class EnumerationExtensions
    {
        #region Public Methods and Operators

        public static bool Has<T>(this Enum type, T value)
        {
            try
            {
                // All bits of value must be set. With type 5 (101), value 4 gives 5&4=4 and true,
                // value 2 gives 0 and false, and value 0 is always true.
                return ((int)(object)type & (int)(object)value) == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }

        public static bool Is<T>(this Enum type, T value)
        {
            try
            {
                return (int)(object)type == (int)(object)value;
            }
            catch
            {
                return false;
            }
        }

        public static T Add<T>(this Enum type, T value)
        {
            try
            {
                // Bits are ORed and cast back to T, so 1 with 4 gives 5.
                return (T)(object)((int)(object)type | (int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    $"Could not append value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }

        public static T Remove<T>(this Enum type, T value)
        {
            try
            {
                // The value's bits are cleared, so 5 with 4 gives 5 & ~4 = 1, and removing an
                // unset bit leaves the value unchanged.
                return (T)(object)((int)(object)type & ~(int)(object)value);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(
                    $"Could not remove value from enumerated type '{typeof(T).Name}'.", ex);
            }
        }

        public static string GetEnumDescription(this Enum value)
        {
            // The field is found by the value's name, so only values equal to one declared member
            // resolve to a field.
            var fi = value.GetType().GetField(value.ToString());

            var attributes = (DescriptionAttribute[])fi.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // Members without a Description attribute fall back to their own name.
            if (attributes!= null && attributes.Length > 0)
                return attributes[0].Description;

            return value.ToString();
        }

        public static TAttribute GetAttribute<TAttribute>(this Enum value) where TAttribute : Attribute
        {
            var enumType = value.GetType();
            var name = Enum.GetName(enumType, value);
            // This returns null when the member lacks the attribute.
            return enumType.GetField(name).GetCustomAttributes(false).OfType<TAttribute>().SingleOrDefault();
        }

        /// <summary>
        /// Fields without the attribute are skipped, names match by exact case, and no match throws
        /// ArgumentException.
        /// </summary>
        public static TAttribute GetAttributeFromName<T, TAttribute>(string Name) where T : Enum where TAttribute : Attribute
        {
            foreach (var field in typeof(T).GetFields())
            {
                if (Attribute.GetCustomAttribute(field,
                    typeof(TAttribute)) is TAttribute attribute)
                    if (field.Name == Name)
                        return attribute;
            }

            throw new ArgumentException("Not found.", nameof(Name));
        }

        #endregion
    }
}

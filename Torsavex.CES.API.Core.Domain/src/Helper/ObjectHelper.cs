/*
 * Reports the differences between two objects of the same type as readable strings by walking both
 * object graphs in step. GetDifferentProperties starts the walk at an empty path.
 * CompareObjectsRecursive then compares leaf values, pairs up collection elements or recurses into
 * each public property. It appends one entry per mismatch to a shared list and extends the path as
 * it descends, giving entries such as "Code: A != B" or "Texts[1]: ... != null".
 */
using Torsavex.CES.API.Core.Domain.Attributes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Torsavex.CES.API.Core.Domain.Helper
{
    public static class ObjectHelper
    {
        /// <summary>
        /// Returns an empty list when nothing differs. Entries appear in the order that the walk
        /// visits properties and elements.
        /// </summary>
        public static List<string> GetDifferentProperties<T>(T obj1, T obj2)
        {
            var differences = new List<string>();
            CompareObjectsRecursive(obj1, obj2, "", differences);
            return differences;
        }

        private static void CompareObjectsRecursive(object obj1, object obj2, string currentPath, List<string> differences)
        {
            if (obj1 == null && obj2 == null)
            {
                return; // Ambos os objetos são nulos, não há diferenças
            }

            // When only one side is null, the difference is recorded, for example "Code: null !=
            // A", and that branch is not walked further.
            if (obj1 == null || obj2 == null)
            {
                differences.Add($"{currentPath}: {obj1 ?? "null"} != {obj2 ?? "null"}");
                return;
            }

            // The branch is chosen from obj1's runtime type alone, and obj2's properties are read
            // through obj1's PropertyInfo objects, so both arguments must share a type.
            var currentType = obj1.GetType();

            // Value types and strings are compared whole with object.Equals. Without this check, a
            // string would fall through to the property walk.
            if (IsSimpleType(currentType))
            {
                if (!object.Equals(obj1, obj2))
                {
                    differences.Add($"{currentPath}: {obj1} != {obj2}");
                }
            }
            else if (currentType.IsGenericType && currentType.GetGenericTypeDefinition() == typeof(ICollection<>))
            {   // Verifique se o tipo é uma coleção
                var collection1 = ConvertCollectionToObjects(obj1);
                var collection2 = ConvertCollectionToObjects(obj2);

                if (!CollectionsAreEqual(collection1, collection2))
                {
                    for (int i = 0; i < Math.Max(collection1.Count, collection2.Count); i++)
                    {
                        var element1 = i < collection1.Count ? collection1.ElementAt(i) : null;
                        var element2 = i < collection2.Count ? collection2.ElementAt(i) : null;

                        var itemPath = $"{currentPath}[{i}]";
                        CompareObjectsRecursive(element1, element2, itemPath, differences);
                    }
                }
            }
            else if (currentType.IsGenericType && currentType.GetGenericTypeDefinition() == typeof(HashSet<>))
            {
                // Set elements are matched by Equals rather than by position, and the path shows
                // the element itself. For example, {1,2} against {2,3} gives "Tags[1]: 1 != null"
                // and "Tags[3] (only in New Version)", so obj2 is treated as the newer version.
                var collection1 = ConvertCollectionToObjects(obj1);
                var collection2 = ConvertCollectionToObjects(obj2);

                if (!CollectionsAreEqual(collection1, collection2))
                {
                    foreach (var element1 in collection1)
                    {
                        // An element missing from the second set comes back as null, and the
                        // recursive call records it as a removal.
                        var element2 = collection2.FirstOrDefault(e => e.Equals(element1));
                        var itemPath = $"{currentPath}[{element1}]";

                        CompareObjectsRecursive(element1, element2, itemPath, differences);
                    }

                    foreach (var element2 in collection2)
                    {
                        var element1 = collection1.FirstOrDefault(e => e.Equals(element2));
                        // This second pass collects only additions, because elements present in
                        // both sets were already compared in the first pass.
                        if (element1 == null)
                        {
                            var itemPath = $"{currentPath}[{element2}] (only in New Version)";
                            differences.Add(itemPath);
                        }
                    }
                }
            }
            else if ((currentType.IsGenericType || currentType.IsArray) && typeof(IEnumerable).IsAssignableFrom(currentType))
            {   //Verifique se o tipo é uma coleção
                // Lists, arrays and other generic enumerables are paired by index.
                var enumerable1 = ConvertCollectionToObjects(obj1);
                var enumerable2 = ConvertCollectionToObjects(obj2);

                // When the shortcut check fails, each index is compared and the shorter side is
                // padded with null. For example, [a,b] against [a] gives "Texts[1]: <b's ToString>
                // != null".
                if (!CollectionsAreEqual(enumerable1, enumerable2))
                {   //Compare elementos da enumeração recursivamente
                    for (int i = 0; i < Math.Max(enumerable1.Count, enumerable2.Count); i++)
                    {
                        var element1 = i < enumerable1.Count ? enumerable1.ElementAt(i) : null;
                        var element2 = i < enumerable2.Count ? enumerable2.ElementAt(i) : null;

                        var itemPath = $"{currentPath}[{i}]";
                        CompareObjectsRecursive(element1, element2, itemPath, differences);
                    }
                }
            }
            else
            {
                //Compare as propriedades do objeto recursivamente, exceto quando marcado com CompareIgnore
                foreach (var prop in currentType.GetProperties())
                {
                    // Properties marked CompareIgnore are skipped entirely, along with everything
                    // beneath them.
                    if (prop.IsDefined(typeof(CompareIgnore), true))
                    {
                        continue;
                    }

                    // Top-level properties use their bare name and nested ones are dotted, for
                    // example "Document.Name".
                    var newPath = string.IsNullOrEmpty(currentPath) ? prop.Name : currentPath + "." + prop.Name;
                    var subObj1 = prop.GetValue(obj1);
                    var subObj2 = prop.GetValue(obj2);

                    CompareObjectsRecursive(subObj1, subObj2, newPath, differences);
                }
            }
        }

        /// <summary>
        /// Any struct counts as simple, so DateTime, Guid and user-defined structs are compared
        /// whole with Equals, not field by field.
        /// </summary>
        private static bool IsSimpleType(Type type)
        {
            return type.IsPrimitive || type.IsValueType || type == typeof(string);
        }

        /// <summary>
        /// The count check is a cheap early exit. SequenceEqual then uses Equals, which means
        /// reference equality for classes that don't override it. Two lists of separately built but
        /// identical objects therefore still go on to the per-element walk, which finds nothing to
        /// report.
        /// </summary>
        private static bool CollectionsAreEqual(ICollection<object> collection1, ICollection<object> collection2)
        {
            if (collection1.Count != collection2.Count)
            {
                return false;
            }

            return collection1.SequenceEqual(collection2);
        }

        /// <summary>
        /// Copies any enumerable into a List&lt;object&gt; so the branches above can use Count and
        /// indexing in the same way. Value-type elements are boxed.
        /// </summary>
        private static ICollection<object> ConvertCollectionToObjects(object collection)
        {
            var objects = new List<object>();
            foreach (var item in (IEnumerable)collection)
            {
                objects.Add(item);
            }
            return objects;
        }

        private static bool IsOfType(Type type, string typeName)
        {
            while (type != null)
            {
                if (type.FullName == typeName)
                {
                    return true;
                }
                type = type.BaseType;
            }
            return false;
        }
    }

}

/*
 * Reflection-based helpers for untyped lists. They copy a list into an ObservableCollection,
 * filter items against a template object's non-null property values, and drop items whose
 * combination of property values was already seen. Filtering and de-duplication both read values
 * through PropertyInfo.GetValue, so the properties must exist on the runtime objects in the list.
 * Most methods catch exceptions and fall back to null or to the unchanged input, but filter lets
 * reflection errors reach the caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

using System.Collections.ObjectModel;
using telneza.util.strings;

namespace telneza.collection
{
    public static class UtilCollection
    {
        /// <summary>
        /// Copies items in enumeration order. A null list makes the foreach throw, and the catch
        /// turns that into a null result.
        /// </summary>
        public static ObservableCollection<object> listToObservableCollection (IList data)
        {
            try
            {
                var collection = new ObservableCollection<object> ();
                foreach (var item in data)
                {
                    collection.Add (item);
                }

                return collection;
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Treats filterObject as a query-by-example template: each listed property whose template
        /// value is non-null becomes a condition, and an item is kept only when it meets every
        /// condition. For example, a template Name of "ab" keeps an item named "CAB", and a boxed 3
        /// matches only 3. An item whose own value is null passes that condition, and a template
        /// with no non-null values keeps every item.
        /// </summary>
        public static IList filter (object filterObject, Type type, IList collection, string [] propertyList = null)
        {
            var filters = new List<object> ();
            var components = new List<PropertyInfo> ();
            string [] fields = null;
            if (propertyList == null)
            {
                // Without an explicit list, property names come from a static field called fields
                // on the type. No catch surrounds this method, so a type lacking that field makes
                // the call throw to the caller.
                fields = type.GetRuntimeField ("fields").GetValue (null) as string [];
            }
            else
            {
                fields = propertyList;    
            }

            foreach (string property in fields)
            {
                // Names ending in Object never become conditions.
                if (UtilString.endsWith (property, "Object"))
                    continue;

                var component   = type.GetRuntimeProperty (property);
                var value       = component.GetValue (filterObject);

                // Conditions are kept as parallel lists, so filters[i] is always the template
                // value for components[i].
                if (value != null)
                {
                    filters.Add (value);
                    components.Add (component);
                }
            }

            var data = new List<object> ();
            foreach (var item in collection)
            {
                var good = true;
                for (int i = 0; i < components.Count; i++)
                {
                    var valueItem   = components [i].GetValue (item);
                    var valueFilter = filters [i];

                    if (valueItem != null)
                    {
                        if (valueItem is string)
                        {
                            // Strings match by case-insensitive substring, and the template value
                            // goes through ToString, so a non-string template value is still
                            // matched as text.
                            if (!(valueItem as string).ToLower ().Contains (valueFilter.ToString ().ToLower ()))
                            {
                                good = false;
                                break;
                            }
                        }
                        else if (!valueItem.Equals (valueFilter))
                        {
                            good = false;
                            break;
                        }
                    }
                }

                if (good)
                {
                    data.Add (item);
                }
            }

            return data;
        }

        /// <summary>
        /// Keeps the first item for each new path of non-null property values, walking a tree of
        /// nested dictionaries with one level per property. With properties A and B, items (1,x),
        /// (1,y), (1,x) go like this: the first creates nodes 1 and x and is kept, the second
        /// creates y and is kept, and the third creates nothing and is dropped. Null values are
        /// skipped without descending, so an item whose values are all null is never kept. On any
        /// exception the input list is returned unchanged.
        /// </summary>
        public static IList getDistincts (IList data, List<PropertyInfo> properties)
        {
            try
            {
                var distints = new List<object> ();
                var registry = new Dictionary<object, object> ();
                foreach (var item in data)
                {
                    var found = false;
                    var current = registry;
                    foreach (var property in properties)
                    {
                        var value = property.GetValue (item);
                        if (value != null)
                        {
                            // Lookups use the values' Equals and GetHashCode, so two values count
                            // as the same only when they compare equal that way.
                            if (!current.ContainsKey (value))
                            {
                                found = true;
                                current.Add (value, new Dictionary<object, object> ());
                                current = current [value] as Dictionary<object, object>;
                            }
                            else
                            {
                                current = current [value] as Dictionary<object, object>;
                            }
                        }
                    }

                    if (found)
                    {
                        distints.Add (item);
                    }
                }

                return distints;
            }
            catch (Exception ex)
            {
                return data;
            }
        }

        /// <summary>
        /// Returns the same list instance it receives rather than a copy.
        /// </summary>
        public static IList getSorted (IList data, List<PropertyInfo> properties)
        {
            try
            {
                sort (data);
                return data;
            }
            catch (Exception ex)
            {
                return data;
            }
        }

        static IList sort (IList data)
        {
            try
            {
                return data;
            }
            catch (Exception ex)
            {
                return data;
            }
        }

        static int sortFunction(object o1, object o2)
        {
            try
            {
                if (o1 == null)
                {
                    return 1;
                }

                if (o2 == null)
                {
                    return -1;
                }

                return o1.ToString().CompareTo(o2.ToString());
            }
            catch (Exception ex)
            {
                return 0;
            }
        }
    }
}

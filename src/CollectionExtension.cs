/*
 * Extension methods that pick a uniformly random element, or a random dictionary entry, using
 * Unity's random generator.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CyneTro
{
    public static class CollectionExtension
    {
        public static T Random<T>(this ICollection<T> collection)
        {
            // Integer Random.Range excludes its maximum, so a Count of 3 yields index 0, 1 or 2;
            // on an empty collection ElementAt throws.
            return collection.ElementAt(UnityEngine.Random.Range(0, collection.Count));
        }

        public static KeyValuePair<TKey, TValue> Random<TKey, TValue>(this IDictionary<TKey, TValue> collection)
        {
            TKey key = collection.Keys.ElementAt(UnityEngine.Random.Range(0, collection.Count));
            return new KeyValuePair<TKey, TValue>(key, collection[key]);
        }
    }
}

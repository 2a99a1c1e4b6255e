/*
 * Extension methods for SimpleJSON arrays: each element goes through a caller's function as an
 * object, or is yielded as its string value.
 */
using System;
using System.Collections.Generic;
using SimpleJSON;

namespace Correlator
{
    public static class JSONExtention
    {
        public static IEnumerable<T> Select<T,X>(this JSONNode array, Func<X, T> func) where X : JSONObject
        {
            // The foreach casts each element to X, so an element of another type throws an
            // InvalidCastException.
            foreach (X node in array.AsArray)
                yield return func(node);
        }

        public static IEnumerable<T> Select<T>(this JSONNode array, Func<JSONObject, T> func)
        {
            foreach (JSONNode node in array.AsArray)
                yield return func(node.AsObject);
        }

        public static IEnumerable<String> AsEnumerable(this JSONArray array)
        {
            foreach (JSONNode node in array)
                yield return node.Value;
        }
    }
}

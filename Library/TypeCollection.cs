using System.Collections;
using System.Collections.Generic;

namespace Library
{
    /// <summary>
    /// The domain's declared types, each with its parent.
    /// </summary>
    public class TypeCollection : IEnumerable<string>
    {
        readonly Dictionary<string, string> parents = new Dictionary<string, string>();

        internal void Add(string type, string parent)
        {
            parents[type] = parent;
        }

        /// <summary>
        /// True when type is ancestor or descends from it.
        /// </summary>
        public bool Is(string type, string ancestor)
        {
            while (type != null && type != ancestor)
                type = parents.TryGetValue(type, out var parent) && parent != type ? parent : null;
            return type != null;
        }

        public IEnumerator<string> GetEnumerator() => parents.Keys.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

/*
 * Parses a PDDL domain text into nested lists of words, then reads its :types, :constants and
 * :action sections. Types go into a TypeCollection, constants into a typed list, and each action's
 * :parameters into a MacroAction. All parsing happens in the constructor, and the getters only
 * return what it stored.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Library
{
    /// <summary>
    /// Reads the types, constants and operators of a PDDL domain file.
    /// </summary>
    public class DomainTranslator
    {
        readonly List<MacroAction> actions;
        readonly TypeCollection types = new TypeCollection();
        readonly List<Parameter> constants = new List<Parameter>();

        public DomainTranslator(string path)
        {
            if (!File.Exists(path))
                return;

            // Everything after the first ';' on each line is dropped as a comment, so a
            // parenthesis inside a comment never counts.
            var text = string.Join("\n", File.ReadAllLines(path).Select(z => z.Split(';')[0]));
            var stack = new Stack<List<object>>();
            var top = new List<object>();
            // Each '(' opens a child list and descends into it, and each ')' returns to the
            // parent; a ')' with nothing to close ends the constructor with actions still null.
            foreach (Match token in Regex.Matches(text, @"[()]|[^\s()]+"))
            {
                if (token.Value == "(")
                {
                    var list = new List<object>();
                    top.Add(list);
                    stack.Push(top);
                    top = list;
                }
                else if (token.Value != ")")
                    top.Add(token.Value);
                else if (stack.Count == 0)
                    return;
                else
                    top = stack.Pop();
            }

            // If a parenthesis is left open, top is still an inner list, so root comes from it
            // rather than from the outermost form.
            var root = top.FirstOrDefault() as List<object>;
            if (root == null || root.Count < 2 || !Equals(root[0], "define") || !(root[1] is List<object> name) || !Equals(name.FirstOrDefault(), "domain"))
                return;

            actions = new List<MacroAction>();
            foreach (var section in root.OfType<List<object>>())
            {
                var key = section.FirstOrDefault();
                if (Equals(key, ":types"))
                    Typed(section.Skip(1)).ForEach(z => types.Add(z.name, z.type));
                else if (Equals(key, ":constants"))
                    constants.AddRange(Typed(section.Skip(1)));
                else if (Equals(key, ":action"))
                {
                    // With no :parameters, IndexOf gives -1 and at is 0, so the operator gets no
                    // parameters; section[1] is taken as its name.
                    var at = section.IndexOf(":parameters") + 1;
                    var parameters = at > 0 && at < section.Count && section[at] is List<object> list ? list : new List<object>();
                    actions.Add(new MacroAction(section[1] as string, Typed(parameters)));
                }
            }
        }

        /// <summary>
        /// In "a b - t c", a and b are of type t and c, with no type, is an object.
        /// </summary>
        static List<Parameter> Typed(IEnumerable<object> items)
        {
            var words = items.OfType<string>().ToList();
            var result = new List<Parameter>();
            var names = new List<string>();
            for (int i = 0; i < words.Count; i++)
            {
                if (words[i] != "-")
                {
                    names.Add(words[i]);
                    continue;
                }
                var type = words[++i];
                result.AddRange(names.Select(z => new Parameter(z, type)));
                names.Clear();
            }
            result.AddRange(names.Select(z => new Parameter(z, "object")));
            return result;
        }

        /// <summary>
        /// Null when the file is missing or is not a domain.
        /// </summary>
        public List<MacroAction> GetActions() => actions;

        public TypeCollection GetTypes() => types;

        /// <summary>
        /// Example: arthur is a knight and knight's parent is character, so GetAgents("character")
        /// includes arthur.
        /// </summary>
        public IEnumerable<string> GetAgents(string type) => constants.Where(z => types.Is(z.type, type)).Select(z => z.name);
    }
}

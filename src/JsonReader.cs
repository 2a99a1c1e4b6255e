/*
 * Parse and ParseInput share Read, which gives null for a blank file, and Sequences, which turns
 * each entry of the bindings array into a Sequence. They differ only in the header function. Parse
 * looks up the operator name among the given MacroActions and skips the entry when none matches,
 * while ParseInput keeps the name itself as the header.
 */
using System.IO;
using System.Linq;
using System.Collections.Generic;
using SimpleJSON;
using Library;

namespace Correlator
{
    class JsonReader
    {
        /// <summary>
        /// Reads what JsonWriter.Write writes. Entries naming an operator or action that is not given
        /// are skipped; an empty file holds no sequences.
        /// </summary>
        internal List<Sequence<MacroAction>> Parse(string path, IEnumerable<Action> operators, IEnumerable<Action> actions, out string player)
        {
            var root = Read(path);
            player = root?["player"]?.Value;
            return Sequences(root, z => operators.OfType<MacroAction>().FirstOrDefault(x => x.name == z), actions);
        }

        internal List<Sequence<string>> ParseInput(string path, IEnumerable<Action> actions)
        {
            return Sequences(Read(path), z => z, actions);
        }

        JSONNode Read(string path)
        {
            var text = File.ReadAllText(path);
            return string.IsNullOrWhiteSpace(text) ? null : JSON.Parse(text);
        }

        List<Sequence<T>> Sequences<T>(JSONNode root, System.Func<string, T> header, IEnumerable<Action> actions)
        {
            var sequences = new List<Sequence<T>>();
            if (root == null)
                return sequences;

            foreach (var entry in root["bindings"].Select(z => z))
            {
                var sequence = new Sequence<T>(header(entry["operator"].Value));
                if (sequence.header == null)
                    continue;

                foreach (var step in entry["actions"].Select(z => z))
                {
                    var action = actions.FirstOrDefault(z => z.name == step["name"].Value);
                    if (action == null)
                        continue;

                    // Only the presence of primary is checked, so any value, even 0 or false,
                    // marks the step primary.
                    var uaction = new UAction(action) { primary = step["primary"] != null };
                    var bindings = step["arguments"].AsArray.AsEnumerable().ToList();
                    // Arguments are copied by position up to the shorter count: for Walk(actor,
                    // to) with ["?who"], actor is bound and to stays null, which leaves the step
                    // unbound.
                    for (int i = 0; i < bindings.Count && i < uaction.boundArguments.Count; i++)
                        uaction.boundArguments[i].binding = bindings[i];
                    sequence.Add(uaction);
                }
                sequences.Add(sequence);
            }
            return sequences;
        }
    }
}

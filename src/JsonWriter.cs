/*
 * Writes bindings to JSON files. The root object holds a "bindings" array with one object per
 * sequence. Each of these names its operator and lists its actions, each with a name, an optional
 * primary flag and its bound argument strings. Write also stores the player, while WriteInput
 * leaves it out.
 */
using System.IO;
using System.Collections.Generic;
using SimpleJSON;
using Library;

namespace Correlator
{
    class JsonWriter
    {
        internal void Write(string path, List<Sequence<MacroAction>> sequences, string player)
        {
            JSONNode root = new JSONObject();
            root["player"] = player;

            JSONNode bindings = new JSONArray();
            foreach(var sequence in sequences)
            {
                bindings.Add(CreateNode(sequence));
            }

            root["bindings"] = bindings;
            Create(path, root);
        }

        private JSONNode CreateNode<T>(Sequence<T> sequence)
        {
            JSONNode node = new JSONObject();
            // Macro headers are written by name, and other headers, such as the strings from
            // WriteInput, by their ToString text.
            node.Add("operator", sequence.header is MacroAction macro ? macro.name : sequence.header.ToString());

            JSONArray actions = new JSONArray();
            foreach(UAction uaction in sequence.steps)
            {
                JSONObject action = new JSONObject();

                action.Add("name", uaction.action.name);

                // The primary key is written only when true, so a missing key means the action is
                // not primary.
                if (uaction.primary)
                    action.Add("primary", 1);

                action.Add("arguments", Bindings(uaction));

                actions.Add("action", action);
            }

            node.Add("actions", actions);

            return node;
        }

        private JSONNode Bindings(UAction uaction)
        {
            JSONArray array = new JSONArray();
            // One string goes in for each bound argument, in the order of boundArguments.
            foreach (var argument in uaction.boundArguments)
                array.Add(argument.binding.ToString());


            return array;
        }

        private void Create(string path, JSONNode node)
        {
            if (!File.Exists(path))
                File.Create(path).Close();

            // WriteAllText replaces the whole file, so earlier contents are lost.
            File.WriteAllText(path, node.ToString());
        }

        /// <summary>
        /// Same layout as Write but without a "player" key, and the headers are strings.
        /// </summary>
        internal void WriteInput(string path, List<Sequence<string>> sequences)
        {
            JSONNode root = new JSONObject();
            JSONNode bindings = new JSONArray();
            foreach(var sequence in sequences)
            {
                bindings.Add(CreateNode(sequence));
            }

            root["bindings"] = bindings;
            Create(path, root);
        }
    }
}

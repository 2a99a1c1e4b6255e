/*
 * Checks that JsonReader reads back what JsonWriter writes, both for operator bindings with a
 * player and for input bindings without one. It also checks that the stub JSON parser escapes text
 * and rejects malformed input. Each round trip writes to a temp file and compares sequences
 * through Describe, which renders them as short text.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using Library;
using SimpleJSON;
using Xunit;

namespace Correlator.Tests
{
    public class JsonTests
    {
        static readonly Library.Action walk = new Library.Action("Walk", new List<Parameter> { new Parameter("actor", "GameObject"), new Parameter("to", "Transform") });
        static readonly Library.Action say = new Library.Action("Say", new List<Parameter> { new Parameter("line", "string") });

        /// <summary>
        /// Renders each sequence as "header: steps", using the name for Action headers and the
        /// string itself otherwise; "*" marks a primary step, and an unbound argument shows as an
        /// empty word.
        /// </summary>
        static string Describe<T>(IEnumerable<Sequence<T>> sequences) => string.Join(" | ", sequences.Select(z => ((z.header as Library.Action)?.name ?? (object)z.header) + ": " + string.Join(", ",
            z.steps.Select(x => (x.primary ? "*" : "") + x.action.name + "(" + string.Join(" ", x.boundArguments.Select(a => a.binding)) + ")"))));

        [Fact]
        public void OperatorBindingsRoundTrip()
        {
            var move = new MacroAction("move", new List<Parameter> { new Parameter("?who", "character"), new Parameter("?to", "location") });
            var operators = new Library.Action[] { move, new MacroAction("rest", new List<Parameter>()) };
            var path = Path.GetTempFileName();
            // Fly is not among the given actions and gone is not among the operators, so both are
            // skipped and only move survives, with Walk made primary by "primary":1.
            File.WriteAllText(path, @"{""player"":""arthur"",""bindings"":[
                {""operator"":""move"",""actions"":[{""name"":""Walk"",""primary"":1,""arguments"":[""?who"",""?to""]},{""name"":""Fly"",""arguments"":[]},{""name"":""Say"",""arguments"":[""?who""]}]},
                {""operator"":""gone"",""actions"":[]}]}");

            var sequences = new JsonReader().Parse(path, operators, new[] { walk, say }, out var player);
            Assert.Equal("arthur", player);
            Assert.Same(move, sequences.Single().header);
            Assert.Equal("move: *Walk(?who ?to), Say(?who)", Describe(sequences));

            // Reversing puts Say first; Walk keeps its primary flag, so after the rewrite both
            // steps are starred.
            sequences[0].steps.Reverse();
            sequences[0].steps[0].primary = true;
            // rest has no steps and is expected back with an empty step list.
            sequences.Add(new Sequence<MacroAction>((MacroAction)operators[1]));
            new JsonWriter().Write(path, sequences, "merlin");

            var again = new JsonReader().Parse(path, operators, new[] { walk, say }, out player);
            Assert.Equal("merlin", player);
            Assert.Equal("move: *Say(?who), *Walk(?who ?to) | rest: ", Describe(again));
            Assert.Same(operators[1], again[1].header);
        }

        [Fact]
        public void InputBindingsRoundTrip()
        {
            var path = Path.GetTempFileName();
            // GetTempFileName leaves an empty file, which reads as no sequences.
            Assert.Empty(new JsonReader().ParseInput(path, new[] { walk }));

            var sequence = new Sequence<string>("knight");
            sequence.Add(new UAction(walk));
            sequence.steps[0].boundArguments.ForEach(z => z.binding = "character");
            new JsonWriter().WriteInput(path, new List<Sequence<string>> { sequence });

            Assert.DoesNotContain("player", File.ReadAllText(path));
            Assert.Equal("knight: Walk(character character)", Describe(new JsonReader().ParseInput(path, new[] { walk })));
        }

        [Fact]
        public void TextIsEscapedAndMalformedTextThrows()
        {
            JSONNode root = new JSONObject();
            root["line"] = "say \"hi\"\\\n\tbye/é";
            var text = root.ToString();
            Assert.Equal("say \"hi\"\\\n\tbye/é", JSON.Parse(text)["line"].Value);
            Assert.Equal("a\u0001\"", JSON.Parse(@" [""a\u0001\""""] ").AsArray.AsEnumerable().Single());
            Assert.Equal(new[] { "-1.5e3", "true", null }, JSON.Parse("[-1.5e3,true,null]").AsArray.AsEnumerable());
            // In order: unclosed object, missing colon, trailing comma, missing comma, unknown
            // escape, unterminated string, partial literal, trailing text and empty input.
            foreach (var broken in new[] { "{\"a\":1", "{\"a\" 1}", "[1,]", "[1 2]", "\"a\\x\"", "\"open", "nul", "{} {}", "" })
                Assert.ThrowsAny<Exception>(() => JSON.Parse(broken));
        }
    }
}

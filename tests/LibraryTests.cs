/*
 * Checks DomainTranslator on a small PDDL domain written to a temp file, UnityActionTranslator on
 * a folder of scripts, and UAction.bound as arguments are set one by one. Folder creates a fresh,
 * randomly named temp directory on each call.
 */
using System.IO;
using System.Linq;
using Library;
using Xunit;

namespace Correlator.Tests
{
    public class LibraryTests
    {
        static string Folder()
        {
            var folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        [Fact]
        public void LoadsDomain()
        {
            var path = Path.Combine(Folder(), "story.domain");
            // The comment after ';' hides a fake (:action no); rest gives ?who no type, so it is
            // an object, and move's :effect is ignored.
            File.WriteAllText(path, @"(define (domain story) ; a comment (:action no)
  (:types character location - object knight - character)
  (:constants arthur - knight merlin - character camelot - location)
  (:action move
    :parameters (?who - character ?from ?to - location)
    :effect (at ?who ?to))
  (:action rest :parameters (?who)))");
            var translator = new DomainTranslator(path);

            var actions = translator.GetActions();
            Assert.Equal(new[] { "move", "rest" }, actions.Select(z => z.name));
            Assert.Equal(new[] { "?who:character", "?from:location", "?to:location" }, actions[0].parameters.Select(z => z.name + ":" + z.type));
            Assert.Equal("object", actions[1].parameters.Single().type);
            // object appears only as a parent, so it is not among the listed types.
            Assert.Equal(new[] { "character", "location", "knight" }, translator.GetTypes());
            // camelot is a location, so it is left out; arthur counts as a character through
            // knight.
            Assert.Equal(new[] { "arthur", "merlin" }, translator.GetAgents("character"));
            Assert.Equal(new[] { "arthur" }, translator.GetAgents("knight"));
            Assert.Null(new DomainTranslator(path + ".missing").GetActions());
        }

        [Fact]
        public void LoadsActionsFolder()
        {
            var folder = Folder();
            // Of Walk's members only actor and distance count: speed is private, Run has
            // parentheses, and the field pattern rejects Count's =>.
            File.WriteAllText(Path.Combine(folder, "Walk.cs"), @"public class Walk : MonoBehaviour
{
    public GameObject actor;
    private float speed;
    public float distance = 2.5f;
    public void Run() { }
    public int Count => 1;
}");
            File.WriteAllText(Path.Combine(folder, "Say.cs"), "public class Say { public string line; }");
            // The .meta file does not match *.cs, so its field is never read.
            File.WriteAllText(Path.Combine(folder, "Say.cs.meta"), "public string ignored;");

            var actions = new UnityActionTranslator(folder).GetActions();
            // Files are sorted by ordinal file name, so Say comes before Walk.
            Assert.Equal(new[] { "Say(line)", "Walk(actor,distance)" }, actions.Select(z => z.name + "(" + string.Join(",", z.parameters.Select(x => x.name)) + ")"));
            Assert.Equal(new[] { "GameObject", "float" }, actions[1].parameters.Select(z => z.type));
            Assert.Null(new UnityActionTranslator(Path.Combine(folder, "missing")).GetActions());
        }

        [Fact]
        public void StepIsBoundOnceEveryArgumentIs()
        {
            var step = new UAction(new Action("Walk", new[] { new Parameter("actor", "GameObject"), new Parameter("to", "Transform") }.ToList()));
            step.boundArguments[0].binding = "?who";
            Assert.False(step.bound);
            step.boundArguments[1].binding = "?to";
            Assert.True(step.bound);
        }
    }
}

using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace Library
{
    /// <summary>
    /// Reads one action per Unity script, whose public fields are its parameters.
    /// </summary>
    public class UnityActionTranslator
    {
        static readonly Regex field = new Regex(@"public\s+([\w.<>,\[\]]+)\s+(\w+)\s*(=(?!>)[^;]*)?;");
        readonly string folder;

        public UnityActionTranslator(string folder)
        {
            this.folder = folder;
        }

        /// <summary>
        /// Null when the folder is missing.
        /// </summary>
        public List<Action> GetActions()
        {
            if (!Directory.Exists(folder))
                return null;

            return Directory.GetFiles(folder, "*.cs").OrderBy(z => Path.GetFileName(z), System.StringComparer.Ordinal)
                .Select(z => new Action(Path.GetFileNameWithoutExtension(z), field.Matches(File.ReadAllText(z)).Cast<Match>()
                    .Select(m => new Parameter(m.Groups[2].Value, m.Groups[1].Value)).ToList()))
                .ToList();
        }
    }
}

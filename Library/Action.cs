/*
 * Parameter pairs a name with a type string, and Action is a name with an ordered parameter list.
 * MacroAction adds nothing but its own type, which is how JsonReader.Parse picks out operators
 * from a mixed list with OfType<MacroAction>.
 */
using System.Collections.Generic;

namespace Library
{
    public class Parameter
    {
        public string name { get; }
        public string type { get; }

        public Parameter(string name, string type)
        {
            this.name = name;
            this.type = type;
        }
    }

    /// <summary>
    /// A Unity action, its parameters in order.
    /// </summary>
    public class Action
    {
        public string name { get; }
        public List<Parameter> parameters { get; }

        public Action(string name, List<Parameter> parameters)
        {
            this.name = name;
            this.parameters = parameters;
        }
    }

    /// <summary>
    /// A domain operator.
    /// </summary>
    public class MacroAction : Action
    {
        public MacroAction(string name, List<Parameter> parameters) : base(name, parameters)
        {
        }
    }
}

/*
 * Argument holds one parameter and its binding, which stays null until set. UAction creates one
 * Argument per parameter of its action, in the same order, when it is constructed, and it counts
 * as bound once no binding is null, so a step with no parameters is bound at once. Sequence<T>
 * keeps a header and its steps in order.
 */
using System.Collections.Generic;
using System.Linq;

namespace Library
{
    public class Argument
    {
        public Parameter parameter { get; }
        public string binding { get; set; }

        public Argument(Parameter parameter)
        {
            this.parameter = parameter;
        }
    }

    /// <summary>
    /// One step of a sequence, with one argument per parameter of its action.
    /// </summary>
    public class UAction
    {
        public Action action { get; }
        public bool primary { get; set; }
        public List<Argument> boundArguments { get; }
        public bool bound => boundArguments.All(z => z.binding != null);

        public UAction(Action action)
        {
            this.action = action;
            boundArguments = action.parameters.Select(z => new Argument(z)).ToList();
        }
    }

    public class Sequence<T>
    {
        public T header { get; }
        public List<UAction> steps { get; set; } = new List<UAction>();

        public Sequence(T header)
        {
            this.header = header;
        }

        public void Add(UAction uaction)
        {
            steps.Add(uaction);
        }
    }
}

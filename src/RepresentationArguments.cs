/*
 * Empty argument types: an abstract base with a protected constructor and one string subclass.
 */
namespace Correlator
{
    public abstract class RepresentationArgument
    {
        protected RepresentationArgument()
        {

        }
    }

    public class StringArgument : RepresentationArgument
    {
        public StringArgument()
        {

        }
    }
}

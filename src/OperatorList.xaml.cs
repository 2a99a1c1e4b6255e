/*
 * Only loads its markup; it has no code of its own.
 */
using System.Windows.Controls;

namespace Correlator
{
    public partial class OperatorList : UserControl
    {
        public OperatorList()
        {
            InitializeComponent();
        }
    }
}

using System.ComponentModel;
using System.Windows.Media;
using Library;

namespace Correlator
{
    /// <summary>
    /// An operator shown in color: BindingList makes it green when its steps are all bound, red otherwise.
    /// </summary>
    public class ColoredAction : INotifyPropertyChanged
    {
        Brush brush = Brushes.Black;
        public event PropertyChangedEventHandler PropertyChanged;
        public Action action { get; }

        public Brush color
        {
            get { return brush; }
            set
            {
                brush = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(color)));
            }
        }

        public ColoredAction(Action action)
        {
            this.action = action;
        }
    }
}

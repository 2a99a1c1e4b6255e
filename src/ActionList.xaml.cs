using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Correlator
{
    public partial class ActionList : UserControl
    {
        public ActionList()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dragging the selected action carries it to a BindingList.
        /// </summary>
        void Drag(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed && list.SelectedItem != null)
                DragDrop.DoDragDrop(list, list.SelectedItem, DragDropEffects.Copy);
        }
    }
}

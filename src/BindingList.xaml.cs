/*
 * Shows the steps of one sequence, and each argument's combo box offers either the header's
 * parameter names or the domain's types. Load copies the given steps into its own
 * ObservableCollection, so drops, moves and deletes here change only that copy; the owner keeps
 * its own list in step through OnActionDrop, OnActionDelete and OnReOrder. Set has to come before
 * Load with a null header, because the choices are then read from types.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Library;

namespace Correlator
{
    /// <summary>
    /// The steps of one sequence. Its header turns green when every step is bound, red otherwise.
    /// </summary>
    public partial class BindingList : UserControl
    {
        /// <summary>
        /// System.Action is spelled out because, with Library imported and System not, Action in
        /// this file means Library.Action.
        /// </summary>
        public event System.Action<UAction> OnActionDrop, OnActionDelete;
        public event System.Action<IEnumerable<UAction>> OnReOrder;
        TypeCollection types;
        ColoredAction header;
        ObservableCollection<UAction> steps;
        List<string> options;

        public BindingList()
        {
            InitializeComponent();
        }

        public void Set(TypeCollection types)
        {
            this.types = types;
        }

        /// <summary>
        /// Arguments are bound to the header's parameters, or to the domain's types when header is null.
        /// </summary>
        public void Load(ColoredAction header, List<UAction> steps)
        {
            this.header = header;
            options = header == null ? types.ToList() : header.action.parameters.Select(z => z.name).ToList();
            list.ItemsSource = this.steps = new ObservableCollection<UAction>(steps);
        }

        void Recolor()
        {
            if (header != null)
                header.color = steps.All(z => z.bound) ? Brushes.Green : Brushes.Red;
        }

        void Fill(object sender, RoutedEventArgs e)
        {
            var box = sender as ComboBox;
            box.ItemsSource = options;
            box.SelectedItem = (box.DataContext as Argument).binding;
        }

        void Bind(object sender, SelectionChangedEventArgs e)
        {
            var box = sender as ComboBox;
            (box.DataContext as Argument).binding = box.SelectedItem as string;
            Recolor();
        }

        void Drag(object sender, MouseEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
                DragDrop.DoDragDrop(list, (sender as FrameworkElement).DataContext, DragDropEffects.Move);
        }

        /// <summary>
        /// An Action is appended as a new step; a step dropped onto another moves to its place.
        /// </summary>
        void Dropped(object sender, DragEventArgs e)
        {
            if (steps == null)
                return;

            var action = e.Data.GetData(typeof(Action)) as Action;
            var moved = e.Data.GetData(typeof(UAction)) as UAction;
            // Null when the drop lands outside any row, in which case a moved step stays where it
            // was.
            var target = (list.ContainerFromElement(e.OriginalSource as DependencyObject) as ListViewItem)?.Content as UAction;
            if (action != null)
            {
                var uaction = new UAction(action);
                steps.Add(uaction);
                OnActionDrop?.Invoke(uaction);
            }
            else if (moved != null && target != null)
            {
                // Example: with steps A, B, C, dropping A onto C moves it from 0 to 2, giving B,
                // C, A.
                steps.Move(steps.IndexOf(moved), steps.IndexOf(target));
                OnReOrder?.Invoke(steps);
            }
            Recolor();
        }

        void Deleted(object sender, KeyEventArgs e)
        {
            var step = list.SelectedItem as UAction;
            // Other keys, or Delete with no row selected, change nothing.
            if (e.Key != Key.Delete || step == null)
                return;

            steps.Remove(step);
            OnActionDelete?.Invoke(step);
            Recolor();
        }
    }
}

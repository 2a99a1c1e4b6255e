/*
 * Edits the input bindings: for each domain type, a sequence of Unity actions whose arguments are
 * bound to type names. The file at binding_path is read once on opening and written again by Save.
 * The single BindingList edits a copy of the current sequence's steps, and its events apply each
 * change to current.steps as well.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using Library;

namespace Correlator
{
    /// <summary>
    /// Maps each domain type to a sequence, as MainWindow does for operators.
    /// </summary>
    public partial class InputWindow : Window
    {
        List<Sequence<string>> sequences;
        Sequence<string> current;
        string path;

        public InputWindow(TypeCollection collection, IEnumerable<Action> actions, string binding_path)
        {
            InitializeComponent();
            path = binding_path;
            sequences = new JsonReader().ParseInput(binding_path, actions);
            types.ItemsSource = collection;
            this.actions.list.ItemsSource = actions;
            bindings.Set(collection);
            // Drops before any type is chosen never reach here, since BindingList ignores them
            // while it has no steps loaded.
            bindings.OnActionDrop += z => current.Add(z);
            bindings.OnActionDelete += z => current.steps.Remove(z);
            bindings.OnReOrder += z => current.steps = z.ToList();
        }

        /// <summary>
        /// A type's sequence is created on its first selection.
        /// </summary>
        void Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var type = types.SelectedItem as string;
            current = sequences.FirstOrDefault(z => z.header == type);
            if (current == null)
                sequences.Add(current = new Sequence<string>(type));

            bindings.Load(null, current.steps);
        }

        void Save(object sender, RoutedEventArgs e)
        {
            // Every sequence is checked, not only the current one; a sequence with no steps
            // passes.
            if (sequences.Any(z => z.steps.Any(x => !x.bound)))
            {
                MessageBox.Show("You must bind all arguments", "Error");
                return;
            }

            new JsonWriter().WriteInput(path, sequences);
            MessageBox.Show("Saved to Json", "Success");
        }
    }
}

/*
 * Edits, for each domain operator, the ordered list of Unity actions bound to it, loaded from and
 * saved back to one bindings JSON file. Selecting an operator finds or creates its sequence, makes
 * it current and shows its steps in the bindings control. That control's drop, delete and reorder
 * events then change the selected sequence. Save refuses while any step is unbound, and otherwise
 * writes every sequence with the chosen agent as player.
 */
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Media;
using Library;

namespace Correlator
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public List<Sequence<MacroAction>> sequences { get; set; }
        /// <summary>
        /// The sequence of the selected operator, set by MacroAction_SelectionChanged; a reorder
        /// replaces its step list.
        /// </summary>
        Sequence<MacroAction>       current;
        ListViewItem                current_item;
        /// <summary>
        /// The bindings file that Initialize reads and Save writes back to.
        /// </summary>
        string                      path;

        public MainWindow(TypeCollection collection, IEnumerable<Action> operators, IEnumerable<Action> actions, string binding_path, List<string> agents)
        {
            InitializeComponent();
            // Setup runs before Initialize, so the handlers are attached before the operator list
            // gets its items, and Setup's empty sequences list is then replaced by the parsed one.
            Setup();
            Initialize(operators, actions, binding_path, agents);
            bindings.Set(collection);
        }

        Sequence<MacroAction> GetSequence(MacroAction action)
        {
            // Matching uses the header's Equals, so the first matching sequence is returned, or
            // null when none matches.
            return sequences.FirstOrDefault(z => z.header.Equals(action));
        }

        void Setup()
        {
            sequences = new List<Sequence<MacroAction>>();

            operators.list.SelectionChanged += MacroAction_SelectionChanged;
            bindings.OnActionDrop           += Sequence_Add;
            bindings.OnActionDelete         += Sequence_Remove; 
            bindings.OnReOrder              += Bindings_OnReOrder;
        }

        void Bindings_OnReOrder(IEnumerable<UAction> uactions)
        {
            // The new order replaces the steps of current, the sequence shown by the last
            // selection.
            current.steps = uactions.ToList();
        }

        void Sequence_Remove(UAction action)
        {
            // With no operator selected, the drop is ignored without a message.
            if (operators.list.SelectedIndex == -1)
                return;

            // The selected item is a ColoredAction wrapping the operator; its sequence is looked
            // up here rather than taken from current.
            var sequence = GetSequence((operators.list.SelectedValue as ColoredAction).action as MacroAction);
            if (sequence == null)
            {
                MessageBox.Show("You must select a domain action from the left");
                return;
            }

            sequence.steps.Remove(action);
        }

        void Sequence_Add(UAction uaction)
        {
            if (operators.list.SelectedIndex == -1)
                return;

            var sequence = GetSequence((operators.list.SelectedValue as ColoredAction).action as MacroAction);
            if (sequence == null)
            {
                MessageBox.Show("You must select a domain action from the left");
                return;
            }

            sequence.Add(uaction);
        }

        void MacroAction_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (operators.list.SelectedIndex == -1)
                return;

            current_item = operators.list.ItemContainerGenerator.ContainerFromItem(operators.list.SelectedValue) as ListViewItem;

            // Every operator row except the selected one has its first visual child disabled, so
            // only the selected row's controls can be used.
            foreach (var item in operators.list.Items)
            {
                ListViewItem container = operators.list.ItemContainerGenerator.ContainerFromItem(item) as ListViewItem;
                if (!container.Equals(current_item))
                    (VisualTreeHelper.GetChild(container, 0) as FrameworkElement).IsEnabled = false;
            }

            (VisualTreeHelper.GetChild(current_item, 0) as FrameworkElement).IsEnabled = true;

            // The first selection of an operator creates an empty sequence for it and adds it to
            // sequences, so later selections find the same one.
            current = GetSequence((operators.list.SelectedValue as ColoredAction).action as MacroAction);
            if (current == null)
                sequences.Add(current = new Sequence<MacroAction>((operators.list.SelectedValue as ColoredAction).action as MacroAction));


            bindings.Load(operators.list.SelectedValue as ColoredAction, current.steps);
        }

        void Initialize(IEnumerable<Action> operators, IEnumerable<Action> actions, string binding_path, List<string> agents)
        {
            // Operators are wrapped in ColoredAction, which the handlers unwrap through its action
            // property.
            this.operators.list.ItemsSource = operators.Select(z => new ColoredAction(z));
            this.actions.list.ItemsSource = actions;

            this.operators.agents.ItemsSource = agents;

            path = binding_path;

            // The player read from the file preselects the matching agent.
            sequences = new JsonReader().Parse(binding_path, operators, actions, out string player);

            this.operators.agents.SelectedItem = player;
        }

         /// <summary>
         /// Saves only when every step of every sequence is bound, to the file chosen in Master.
         /// </summary>
         void Save(object sender, RoutedEventArgs e)
        {
            if(sequences.Any(z => z.steps.Any(x => !x.bound)))
            {
                MessageBox.Show("You must bind all arguments", "Error");
                return;
            }

            // With no agent chosen, SelectedValue is null and null is passed as the player.
            new JsonWriter().Write(path, sequences, operators.agents.SelectedValue?.ToString());

            MessageBox.Show("Saved to Json", "Success");
        }
    }
}

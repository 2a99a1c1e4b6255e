/*
 * Lets the user pick a domain file, a Unity actions folder and a bindings JSON file, then opens
 * the binding editor or the input binding editor from them. Each editor is kept in a field, so
 * only one of each is open at a time, and clearing it on close allows a reopen. Loading stops
 * silently when a translator gives null or the needed bindings file is missing.
 */
using System.Linq;
using System.Windows;
using Library;
using System.IO;
using System.Windows.Forms;

namespace Correlator
{
    /// <summary>
    /// Interaction logic for Master.xaml
    /// </summary>
    public partial class Master : Window
    {
        /// <summary>
        /// A non-null field blocks opening a second editor of that kind; the Closed handlers set it
        /// back to null.
        /// </summary>
        MainWindow    window;
        InputWindow   input;
        public Master()
        {
            InitializeComponent();
        }

        private void LoadBindings(object sender, RoutedEventArgs e)
        {
            if (window != null)
                return;

            // Each step returns early on a null result, so nothing opens unless the domain, the
            // actions and an existing bindings file all load.
            DomainTranslator translator = new DomainTranslator(domain.Text);
            var operators = translator.GetActions();
            if (operators == null)
                return;

            var actions = new UnityActionTranslator(unity.Text).GetActions();
            if (actions == null)
                return;

            var binding_path = CheckBindings();
            if (binding_path == null)
                return;

            // Agent names come from the same translator, filtered by the text of the agent box.
            var agents = translator.GetAgents(agent.Text).ToList();
            var collection = translator.GetTypes();

            window = new MainWindow(collection, operators, actions, binding_path, agents);
            window.Closed += (s, a) => window = null;
            window.Show();
        }

        private void LoadInputBindings(object sender, RoutedEventArgs e)
        {
            if (input != null)
                return;

            var actions = new UnityActionTranslator(unity.Text).GetActions();
            if (actions == null)
                return;

            // The input editor uses the input_ file beside the chosen bindings file, which must
            // already exist.
            var binding_path = CheckInputBindings();
            if (binding_path == null)
                return;

            var collection = new DomainTranslator(domain.Text).GetTypes();
            input = new InputWindow(collection, actions, binding_path);
            input.Closed += (s, a) => input = null;
            input.Show();
        }

        private string CheckBindings()
        {
            // A missing file gives null, and the loaders then return without a message.
            if (!File.Exists(bindings.Text))
                return null;
            
            return bindings.Text;
        }

        private string CheckInputBindings()
        {
            // The prefix goes before the file name, in its folder: "C:\game\b.json" gives "C:\game\input_b.json".
            var path = bindings.Text.Insert(bindings.Text.LastIndexOfAny(new[] { '\\', '/', ':' }) + 1, "input_");
            // With no separator, LastIndexOfAny gives -1 and the insert index becomes 0, so
            // "b.json" becomes "input_b.json".
            if (!File.Exists(path))
                return null;

            return path;
        }


        /// <summary>
        /// A cancelled dialog returns null, and the previous text stays.
        /// </summary>
        private void Domain(object sender, RoutedEventArgs e)
        {
            domain.Text = FileDialog(".domain", "Domain File (.domain)|*.domain") ?? domain.Text;
        }

        private void Actions(object sender, RoutedEventArgs e)
        {
            // Actions takes a folder rather than a file; a cancel keeps the old text here too.
            unity.Text = FolderDialog() ?? unity.Text;
        }

        private void Bindings(object sender, RoutedEventArgs e)
        {
            bindings.Text = FileDialog(".json", "Bindings JSON File (.json)|*.json") ?? bindings.Text;
        }

        private string FileDialog(string extension, string filter)
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.DefaultExt = extension;
            dialog.Filter = filter;
            
            // Only OK returns a path; any other result gives null.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dialog.FileName;

            return null;
        }

        private string FolderDialog()
        {
            FolderBrowserDialog dialog = new FolderBrowserDialog();

            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                return dialog.SelectedPath;

            return null;
        }
    }
}

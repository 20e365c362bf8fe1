/*
 * Keeps the message list scrolled to the newest entry and focuses the view once it is loaded.
 */
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace HsLocalAgent.Module.Views
{
    /// <summary>
    /// Interaction logic for HsLocalAgentMainView.xaml
    /// </summary>
    public partial class HsLocalAgentMainView : UserControl
    {
        public HsLocalAgentMainView()
        {
            InitializeComponent();
            ((INotifyCollectionChanged)MessagesListBox.Items).CollectionChanged += HsLocalAgentMainView_CollectionChanged;
            // Keyboard.Focus only works on a focusable element, so the Loaded handler depends on
            // this line.
            Focusable = true;
            Loaded += (s, e) => Keyboard.Focus(this);
        }

        private void HsLocalAgentMainView_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                // An updated message is removed and inserted again, which arrives here as an Add,
                // so updates also scroll into view.
                MessagesListBox.ScrollIntoView(e.NewItems[0]);
            }
           
        }
    }
}

/*
 * Shows a caller-supplied list of server names in the control's list box.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace Scheduler
{
    /// <summary>
    /// Interaction logic for AvailableServers.xaml
    /// </summary>
    public partial class AvailableServers : UserControl
    {
        public AvailableServers(List<string> serverList)
        {
            InitializeComponent();
            // Binds the caller's own list; a plain List raises no change notifications, so later
            // edits won't appear.
            listBox.ItemsSource = serverList;
        }
    }
}

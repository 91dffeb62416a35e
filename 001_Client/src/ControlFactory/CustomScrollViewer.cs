/*
 * A ScrollViewer subclass that adds nothing and behaves as a ScrollViewer.
 */
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomScrollViewer : ScrollViewer
    {
        public CustomScrollViewer()
        {
        }
    }
}

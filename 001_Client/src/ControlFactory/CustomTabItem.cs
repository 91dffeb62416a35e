/*
 * A TabItem subclass that adds nothing and behaves as a TabItem.
 */
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomTabItem : TabItem
    {
        public CustomTabItem()
        {
        }
    }
}

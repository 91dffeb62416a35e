/*
 * A context menu whose constructor gives it a solid Cornsilk background.
 */
using System.Windows.Media;

namespace Scheduler.ControlFactory
{
    public class CustomContextMenu : System.Windows.Controls.ContextMenu
    {
        public CustomContextMenu()
        {
            this.Background = new SolidColorBrush(Colors.Cornsilk);
        }
    }
}

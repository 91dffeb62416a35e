/*
 * A WrapPanel fixed to horizontal flow that lays its children out in rows and never takes keyboard
 * focus itself.
 */
using System.Windows.Controls;
using System.Windows;

namespace Scheduler.ControlFactory
{
    public class HorizontalWrapPanel : WrapPanel
    {
        public HorizontalWrapPanel()
        {
            this.Orientation = Orientation.Horizontal;
            this.Focusable = false;
        }
    }
}

/*
 * A TextBlock preset to 115 by 25 with 4 units of top padding, so labels share one size.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomLabel : TextBlock
    {
        public CustomLabel()
        {
            this.Height = 25;
            this.Padding = new Thickness(0, 4, 0, 0);
            this.Width = 115;
        }
    }
}

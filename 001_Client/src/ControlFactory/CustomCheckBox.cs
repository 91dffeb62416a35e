/*
 * A CheckBox subclass that adds no behavior or settings of its own.
 */
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomCheckBox : CheckBox
    {
        public CustomCheckBox()
        {
        }
    }
}

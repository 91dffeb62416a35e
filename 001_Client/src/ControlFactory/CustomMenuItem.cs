/*
 * Defines a WPF MenuItem subclass that adds no behavior of its own.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomMenuItem :MenuItem 
    {
        public CustomMenuItem()
        {
        }
    }
}

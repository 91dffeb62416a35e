/*
 * Applies the GroupBoxStyle entry from a resource dictionary loaded for each instance, and makes
 * the group box non-focusable so it never takes keyboard focus itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class CustomGroupBox : GroupBox
    {
        ResourceDictionary MyStyle = new ResourceDictionary();
        public CustomGroupBox()
            : base()
        {
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/GroupBoxStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Style = (Style)MyStyle["GroupBoxStyle"];
            this.Focusable = false;
            
        }
    }
}

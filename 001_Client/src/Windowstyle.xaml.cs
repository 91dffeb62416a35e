/*
 * A window that, once its XAML loads, puts a SchedulerButtonsUC given this window into
 * ContentGrid.
 */
using System.Windows;

namespace Scheduler
{
    /// <summary>
    /// Interaction logic for Windowstyle.xaml
    /// </summary>
    public partial class Windowstyle : Window
    {
        public Windowstyle()
        {
            InitializeComponent();
            ContentGrid.Children.Add(new SchedulerButtonsUC(this));
        }
    }
}

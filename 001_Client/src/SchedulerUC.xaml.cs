/*
 * Wraps a user control in a frame of buttons and forwards each button click to the matching
 * IScheduler method on that control. If the wrapped control does not implement IScheduler, the
 * cast yields null and every button does nothing.
 */
using System.Windows;
using System.Windows.Controls;
using Scheduler.CommonLib;

namespace Scheduler
{
    /// <summary>
    /// Interaction logic for SchedulerUC.xaml
    /// </summary>
    public partial class SchedulerUC : UserControl
    {
        IScheduler _ischeduler=null;

        public SchedulerUC(UserControl uc)
        {
            InitializeComponent();

            // The as cast returns null instead of throwing, so any control can be hosted, and the
            // control is added to gdMasterUC either way.
            _ischeduler = uc as IScheduler;
            
            gdMasterUC.Children.Add(uc);

        }

        private void btSynchScheduler_Click(object sender, RoutedEventArgs e)
        {
            if (_ischeduler != null)
            {
                _ischeduler.Scheduler();
            }

        }

        private void btSynchServiceUninstall_Click(object sender, RoutedEventArgs e)
        {
            if (_ischeduler != null)
            {
                _ischeduler.UnInstall();
            }
        }

        private void btSynchClear_Click(object sender, RoutedEventArgs e)
        {
            if (_ischeduler != null)
            {
                _ischeduler.Clear();
            }
        }

        private void btSynchHome_Click(object sender, RoutedEventArgs e)
        {
            if (_ischeduler != null)
            {
                _ischeduler.Home();
            }
        }
    }
}

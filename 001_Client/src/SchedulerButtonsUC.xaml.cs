/*
 * Two buttons swap what the gdMain grid shows: each click clears it and adds a new SchedulerUC
 * wrapping a fresh backup or synchronization control, passing along the window stored at
 * construction.
 */
using System.Windows;
using System.Windows.Controls;

namespace Scheduler
{
    public partial class SchedulerButtonsUC : UserControl
    {
        private Windowstyle _mainwindow;
        public SchedulerButtonsUC(Windowstyle mainwindow)
        {
            InitializeComponent();
            _mainwindow = mainwindow;
        }

        private void btnBackup_Click(object sender, RoutedEventArgs e)
        {
            // Clearing first keeps one panel in the grid, so repeated clicks replace it rather
            // than stacking.
            this.gdMain.Children.Clear();
            BackUpSchedulerUC _backup = new BackUpSchedulerUC(_mainwindow);
            SchedulerUC _schedulerUC = new SchedulerUC(_backup);
            this.gdMain.Children.Add(_schedulerUC);            
        }

        private void btnSynch_Click(object sender, RoutedEventArgs e)
        {
            this.gdMain.Children.Clear();
            SynchronizationUC synch = new SynchronizationUC(_mainwindow);
            SchedulerUC _schedulerUC = new SchedulerUC(synch);
            this.gdMain.Children.Add(_schedulerUC);    
        }
    }
}

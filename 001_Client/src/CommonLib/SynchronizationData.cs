/*
 * Bindable model for one synchronization time (hours and minutes) plus a folder path. Each setter
 * stores the value and raises PropertyChanged with its own name, so bound text boxes and grid
 * cells refresh. The event fires even when the new value equals the old one.
 */
using System.ComponentModel;

namespace Scheduler.CommonLib
{
    public class SynchronizationData : INotifyPropertyChanged
    {
        #region Constructor
        public SynchronizationData()
        {

        }
        #endregion

        #region Properties
        /// <summary>
        /// Hours and Minutes start at 0 and Path starts empty, which the form treats as nothing
        /// entered yet.
        /// </summary>
        private int hours = 0;
        public int Hours
        {
            get
            {
                return hours;
            }
            set
            {
                hours = value;
                this.FirePropertyChanged("Hours");
            }
        }

        private int minutes = 0;
        public int Minutes
        {
            get
            {
                return minutes;
            }
            set
            {
                minutes = value;
                this.FirePropertyChanged("Minutes");
            }
        }

        private string path = string.Empty;
        public string Path
        {
            get
            {
                return path;
            }
            set
            {
                path = value;
                this.FirePropertyChanged("Path");
            }
        }

        #endregion

        #region INotifyPropertyChanged Event and Method
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Does nothing for an empty name or when no handler is attached.
        /// </summary>
        private void FirePropertyChanged(string PropertyName)
        {
            if (!string.IsNullOrEmpty(PropertyName))
            {
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
                }
            }
        }
        #endregion
    }
}

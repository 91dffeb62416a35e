/*
 * A DataGrid text column that also carries an integer config type id, which is zero unless set.
 */
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class EntryDataGridTextColumn : DataGridTextColumn
    {
        private int configTypeId = 0;
        public int ConfigTypeId
        {
            get { return configTypeId; }
            set { configTypeId = value; }
        }

        public EntryDataGridTextColumn()
        {
        }
    }
}

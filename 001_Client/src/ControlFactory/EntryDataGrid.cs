/*
 * A DataGrid subclass that adds nothing and behaves as a DataGrid.
 */
using System.Windows.Controls;

namespace Scheduler.ControlFactory
{
    public class EntryDataGrid : DataGrid
    {
        public EntryDataGrid()
        {
        }
    }
}

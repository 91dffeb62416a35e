using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using System;
using System.Windows.Media;
using System.Windows.Threading;
using System.Linq;

namespace Scheduler.Helpers
{
    /// <summary>
    /// This class, having all common and useful methods of DataGrid, is used to reduce the amount of repetative code in the Project
    /// These methods later can be OverLoaded
    /// </summary>
    public static class DataGridHelper
    {
        /// <summary>
        /// Renumbers the headers 1-based for the first rowCount rows. Rows that have no generated
        /// container are skipped and keep their old header.
        /// </summary>
        public static void RefreshingDataGridRowHeaderByRowDeletion(DataGrid dataGrid, int rowCount)
        {
            for (int i = 0; i < rowCount; i++)
            {
                var dgRow = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(i);
                if (dgRow != null)
                    dgRow.Header = (dgRow.GetIndex() + 1).ToString();//resetting rowheader when a row is deleted
                //can't use DataGrid's propert SelectedIndex with MultiExtended task as it doesn't retain it value
            }
        }

        /// <summary>
        /// Tab in the last column by DisplayIndex commits the whole row. Setting Handled stops the
        /// normal Tab move, and other keys pass through untouched.
        /// </summary>
        public static void DataGridPreviewKeyDown_ProcessForLastCellTabKeyBehaviour(DataGrid dataGrid, KeyEventArgs e)
        {
            if (dataGrid.CurrentColumn != null && dataGrid.CurrentColumn.DisplayIndex == (dataGrid.Columns.Count - 1))//user is in the last column of the datagrid
            {
                if (e.Key == Key.Tab)//and has pressed tab key
                {
                    dataGrid.CommitEdit(DataGridEditingUnit.Row, true);//then commit the edit and add new row to the datagrid
                    e.Handled = true;//so that tab key behaviour changed
                }
            }
        }

        /// <summary>
        /// Moves the current cell to the first visible column of the row after the edited one.
        /// Items must hold an item at index + 1, and if no column is visible the current cell is
        /// left unchanged.
        /// </summary>
        public static void DataGridRowEditEnding_SettingFocusToTheFirstCellOfTheNewRow(DataGrid dataGrid, DataGridRowEditEndingEventArgs e)
        {
            dataGrid.Focus();//like shifting the focus back to the datagrid & away from the dynamically added textbox

            int ColIndex = 0;

            for (ColIndex = 0; ColIndex < dataGrid.Columns.Count; ColIndex++)
            {
                //found a column in which cell is visible then set the neccessary prop to put focus in it
                if (dataGrid.Columns[ColIndex].Visibility == Visibility.Visible)
                {
                    dataGrid.CurrentCell = new DataGridCellInfo(dataGrid.Items[e.Row.GetIndex() + 1], dataGrid.Columns[ColIndex]);
                    break;
                }
            }

            // The selection unit is switched so SelectedCells can hold the single current cell;
            // the change stays on the grid afterwards.
            if (dataGrid.SelectionUnit == DataGridSelectionUnit.FullRow)
            {
                dataGrid.SelectionUnit = DataGridSelectionUnit.CellOrRowHeader;
            }

            dataGrid.SelectedCells.Clear();

            if (dataGrid.CurrentCell != null)
                dataGrid.SelectedCells.Add(dataGrid.CurrentCell);

            dataGrid.BeginEdit();

        }

        public static void SetDataGridCellReadOnlyStyle(DataGridColumn dgColumn)
        {
            ResourceDictionary myResourceDictionary = new ResourceDictionary();
            myResourceDictionary.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/DataGridCellStyle.xaml",UriKind.RelativeOrAbsolute);

            dgColumn.IsReadOnly = true;
            dgColumn.CellStyle = (System.Windows.Style)myResourceDictionary["DataGridCellReadOnlyStyle"];
        }

        /// <summary>
        /// Selects the first column of the last item, then focuses it and begins editing at
        /// Background priority, after pending layout work. Items and Columns must not be empty, or
        /// the index lookups throw.
        /// </summary>
        public static void SettingFocusToTheCurrentCellOfTheDataGrid(DataGrid dataGrid, System.Windows.Controls.UserControl transactionUC)//you should call this method when filling new datagrid or adding new rows,if not done you end up with blank screen
        {
            //i had to do all these awkward implementation like this
            //coz there is something wrong with datagrid implementation, even if you set current cell to cell but it wont be current until you manually click it.
            //so i have to post current cell set, setfocus and begin edit inside dispatcher

            int colIndex = 0;
            var row = dataGrid.Items[dataGrid.Items.Count - 1];//always get the last row
            var col = dataGrid.Columns[colIndex];//always get the first col

            var rowIndex = dataGrid.Items.IndexOf(row);//get the idex of the row whose current cell is set

            dataGrid.SelectedCells.Clear();
            dataGrid.SelectedCells.Add(new DataGridCellInfo(row, col));//cell set


            transactionUC.Dispatcher.BeginInvoke(
                //after the UI has finished rendering, i specify the dispatcher priority to be Background
                (DispatcherOperationCallback)delegate(object param)
                {
                    var cellLastRow = GetCell(dataGrid, rowIndex, colIndex);//there should be at least one row, otherwise setting current cell is useless
                    cellLastRow.Focus();//focus is set
                    dataGrid.BeginEdit();//edit mode is set
                    return null;
                },
                DispatcherPriority.Background,//specifying dispatcher priority
                new object[] { null });//there's nothing to pass as an argument to the delegate
        }

        /// <summary>
        /// Returns null when the row container or its cells presenter cannot be found. A cell that
        /// is not generated is scrolled into view once and looked up again.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, int row, int column)
        {
            DataGridRow rowContainer = GetRow(dataGrid, row);

            if (rowContainer != null)
            {
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(rowContainer);

                if (presenter != null)
                {
                    // try to get the cell but it may possibly be virtualized
                    DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);

                    if (cell == null)
                    {
                        // now try to bring into view and retreive the cell
                        dataGrid.ScrollIntoView(rowContainer, dataGrid.Columns[column]);
                        cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                    }
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// ScrollIntoView followed by UpdateLayout forces a virtualized row's container to be
        /// generated. When Items is not empty, index must be in range.
        /// </summary>
        public static DataGridRow GetRow(DataGrid dataGrid, int index)
        {
            DataGridRow row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
            if (row == null)
            {
                // may be virtualized, bring into view and try again
                if (dataGrid.Items.Count > 0)
                {
                    dataGrid.ScrollIntoView(dataGrid.Items[index]);
                    dataGrid.UpdateLayout();
                    row = (DataGridRow)dataGrid.ItemContainerGenerator.ContainerFromIndex(index);
                }
            }
            return row;
        }

        /// <summary>
        /// Unlike the index overload, this one does not call UpdateLayout after scrolling before it
        /// retries the presenter.
        /// </summary>
        public static DataGridCell GetCell(DataGrid dataGrid, DataGridRow row, int column)
        {
            if (row != null)
            {
                System.Windows.Controls.Primitives.DataGridCellsPresenter presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);

                // try to get the cell but it may possibly be virtualized
                if (presenter == null)
                {
                    dataGrid.ScrollIntoView(row, dataGrid.Columns[column]);
                    presenter = GetVisualChild<System.Windows.Controls.Primitives.DataGridCellsPresenter>(row);
                }
                DataGridCell cell = (DataGridCell)presenter.ItemContainerGenerator.ContainerFromIndex(column);
                return cell;
            }
            return null;
        }
        /// <summary>
        /// Depth-first search in child order that returns the first match, or null when the subtree
        /// has none.
        /// </summary>
        public static T GetVisualChild<T>(Visual parent) where T : Visual
        {
            T child = default(T);
            int numVisuals = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < numVisuals; i++)
            {
                Visual v = (Visual)VisualTreeHelper.GetChild(parent, i);
                child = v as T;
                if (child == null)
                {
                    child = GetVisualChild<T>(v);
                }
                if (child != null)
                {
                    break;
                }
            }

            return child;
        }
        /// <summary>
        /// Walks visual parents only, and the starting object itself is never tested. child must be
        /// a Visual or Visual3D for VisualTreeHelper.GetParent; the walk returns null at the root.
        /// </summary>
        public static T TryFindParent<T>(this DependencyObject child) where T : DependencyObject
        {
            DependencyObject parentObject = VisualTreeHelper.GetParent(child);

            if (parentObject == null)
            {
                return null;
            }

            T parent = parentObject as T;
            if (parent != null)
            {
                return parent;
            }
            else
            {
                return TryFindParent<T>(parentObject);
            }
        }
    }
}

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Scheduler.ControlFactory
{
    public class EntryDataGridReadOnlyTextColumn : EntryDataGridTextColumn
    {
        private ResourceDictionary MyStyle = new ResourceDictionary();
        private LinearGradientBrush myBrush = new LinearGradientBrush ();


        public EntryDataGridReadOnlyTextColumn()
        {           
            this.MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/DataGridCellStyle.xaml", UriKind.RelativeOrAbsolute);

            this.CellStyle = (Style)this.MyStyle["DataGridCellReadOnlyStyle"]; 

            this.myBrush.StartPoint = new Point(0, 0);
            this.myBrush.EndPoint = new Point(0, 1);
            this.myBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
            this.myBrush.GradientStops.Add(new GradientStop(Colors.AliceBlue, 0.5));
            this.myBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 0));

        this.IsReadOnly = true;

            Setter sprop1 = new Setter();
            sprop1.Property = TextBlock.BackgroundProperty;
            sprop1.Value = myBrush;

            Setter sprop2 = new Setter();
            sprop2.Property = TextBlock.ForegroundProperty;
            sprop2.Value = Brushes.Black;

            Setter sprop4 = new Setter();
            sprop4.Property = TextBlock.PaddingProperty;
            sprop4.Value = new Thickness(2, 2, 0, 1);

            ElementStyle = new Style(typeof(TextBlock));
            Style style = new Style(typeof(TextBlock));
            style.Setters.Add(sprop1);
            style.Setters.Add(sprop4);
            style.Setters.Add(sprop2);
            this.ElementStyle = style;
            ConfigTypeId = 3;
        }
    }
}

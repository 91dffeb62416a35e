/*
 * A read-only text column whose cells take DataGridCellReadOnlyStyle from a XAML resource file.
 * Its text blocks get a grey and pale-blue vertical gradient, black text and small padding.
 * Everything is set once, in the constructor.
 */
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
            // The pack URI loads the dictionary from Resources/DataGridCellStyle.xaml inside the
            // Scheduler assembly.
            this.MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/DataGridCellStyle.xaml", UriKind.RelativeOrAbsolute);

            this.CellStyle = (Style)this.MyStyle["DataGridCellReadOnlyStyle"]; 

            // StartPoint (0,0) to EndPoint (0,1) runs the gradient top to bottom: LightGray at
            // both edges and AliceBlue at the middle. Stops are placed by their offset, not by the
            // order they are added.
            this.myBrush.StartPoint = new Point(0, 0);
            this.myBrush.EndPoint = new Point(0, 1);
            this.myBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 1));
            this.myBrush.GradientStops.Add(new GradientStop(Colors.AliceBlue, 0.5));
            this.myBrush.GradientStops.Add(new GradientStop(Colors.LightGray, 0));

        this.IsReadOnly = true;

            Setter backgroundSetter = new Setter();
            backgroundSetter.Property = TextBlock.BackgroundProperty;
            backgroundSetter.Value = myBrush;

            Setter foregroundSetter = new Setter();
            foregroundSetter.Property = TextBlock.ForegroundProperty;
            foregroundSetter.Value = Brushes.Black;

            Setter paddingSetter = new Setter();
            paddingSetter.Property = TextBlock.PaddingProperty;
            paddingSetter.Value = new Thickness(2, 2, 0, 1);

            // ElementStyle applies to the TextBlock that shows each cell's text, layered over the
            // cell style above.
            Style style = new Style(typeof(TextBlock));
            style.Setters.Add(backgroundSetter);
            style.Setters.Add(paddingSetter);
            style.Setters.Add(foregroundSetter);
            this.ElementStyle = style;
            ConfigTypeId = 3;
        }
    }
}

/*
 * Builds a WPF Button that loads ButtonStyle from ButtonStyle.xaml in its constructor, then fixes
 * height 25, a 5-pixel left margin and font size 12. It takes its font family from the static
 * LoginUserSession settings when one is set, and its font weight is set to UltraBold.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Scheduler.ControlFactory
{
    public class CustomButton : Button
    {
        private ResourceDictionary MyStyle = new ResourceDictionary();

        public CustomButton()
        {
            // Each button creates and loads its own ResourceDictionary, so the XAML file is parsed
            // again for every instance.
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/ButtonStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Style = (System.Windows.Style)MyStyle["ButtonStyle"];
            this.Height = 25;

            

            string type = Scheduler.CommonLib.LoginUserSession._appFontType;
            string style = Scheduler.CommonLib.LoginUserSession._appFontStyle;

            // A null or empty session font type leaves the inherited FontFamily in place.
            if (!string.IsNullOrEmpty(type))
            {
                this.FontFamily = new FontFamily(type);
            }
           
            // Font size stays 12 here whatever size the session holds.
            this.Margin = new Thickness(5, 0, 0, 0);
            this.FontSize = 12;
            if (style == "Bold")
            {
                this.FontWeight = FontWeights.UltraBold;
            }
            else if (style == "UltraBold")
            {
                this.FontWeight = FontWeights.UltraBold;
            }
            else if (style == "Regular")
            {
                this.FontWeight = FontWeights.UltraBold;
            }
            else
            {
                this.FontWeight = FontWeights.UltraBold;
            }
        }
    }
}

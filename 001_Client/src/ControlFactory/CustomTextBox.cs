/*
 * Builds a WPF TextBox styled from TextBoxStyle.xaml, with a fixed size of 150 by 25 and a small
 * top-left padding. It then applies the font family, weight and size read from the static
 * LoginUserSession settings.
 */
using System.Windows;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Scheduler.ControlFactory
{
    public class CustomTextBox : TextBox
    {
        private ResourceDictionary MyStyle = new ResourceDictionary();

        public CustomTextBox()
        {
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/TextBoxStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Style = (System.Windows.Style)MyStyle["TextBoxStyle"];
            this.Height = 25;
            this.Width = 150;
            this.Padding = new Thickness(2, 3, 0, 0);


            string type = Scheduler.CommonLib.LoginUserSession._appFontType;
            string style = Scheduler.CommonLib.LoginUserSession._appFontStyle;
            int size = Scheduler.CommonLib.LoginUserSession._appFontSize;
            // A null or empty session font type keeps the inherited font family.
            if (!string.IsNullOrEmpty(type))
            {
                this.FontFamily = new FontFamily(type);
            }
            // "Bold", "UltraBold" and "Regular" map to the matching weights; any other value,
            // including null or different casing such as "bold", gives Normal.
            if (style == "Bold")
            {
                this.FontWeight = FontWeights.Bold;
            }
            else if (style == "UltraBold")
            {
                this.FontWeight = FontWeights.UltraBold;
            }
            else if (style == "Regular")
            {
                this.FontWeight = FontWeights.Regular;
            }
            else
            {
                this.FontWeight = FontWeights.Normal;
            }
            // Only sizes 13 and 14 are taken from the session; anything else, for example 16 or 0,
            // falls back to 12.
            if (size == 13)
            {
                this.FontSize = size;
            }
            else if (size == 14)
            {
                this.FontSize = size;
            }
            else
            {
                this.FontSize = 12;
            }
        }
    }
}

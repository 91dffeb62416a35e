/*
 * Creates a non-focusable tab control styled from a resource dictionary loaded for each instance,
 * then maps the login session's font type, style and size onto it. The font family is applied only
 * when a name is given, and weight and size fall back to defaults for unrecognised values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Scheduler.CommonLib;

namespace Scheduler.ControlFactory
{
    public class CustomTabControl :TabControl
    {
        ResourceDictionary MyStyle = new ResourceDictionary();
        public CustomTabControl()
            : base()
        {
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/TabandTabItemStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Style = (Style)MyStyle["TabControlStyle"];

            string fontType = LoginUserSession._appFontType;
            string fontStyle = LoginUserSession._appFontStyle;
            int fontSize = LoginUserSession._appFontSize;
            this.Focusable = false;
            if (!string.IsNullOrEmpty(fontType))
            {
                this.FontFamily = new FontFamily(fontType);
            }
            // Only the exact, case-sensitive strings Bold, UltraBold and Regular are recognised;
            // null or any other value gives Normal.
            if (fontStyle == "Bold")
            {
                this.FontWeight = FontWeights.Bold;
            }
            else if (fontStyle == "UltraBold")
            {
                this.FontWeight = FontWeights.UltraBold;
            }
            else if (fontStyle == "Regular")
            {
                this.FontWeight = FontWeights.Regular;
            }
            else
            {
                this.FontWeight = FontWeights.Normal;
            }
            // Only sizes 13 and 14 are kept; any other value, such as 16 or 0, becomes 12.
            if (fontSize == 13)
            {
                this.FontSize = fontSize;
            }
            else if (fontSize == 14)
            {
                this.FontSize = fontSize;
            }
            else
            {
                this.FontSize = 12;
            }
        }
    }
}

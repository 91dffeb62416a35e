/*
 * Creates a horizontal stack panel whose left margin depends on the session's screen size and font
 * size. The top and bottom margins are always 5, and the right margin is 10 on Large screens and 5
 * otherwise.
 */
using System.Windows;
using System.Windows.Controls;
using Scheduler.CommonLib;

namespace Scheduler.ControlFactory
{
    public class HorizontalStackPanel : StackPanel
    {
        public HorizontalStackPanel()
            : base()
        {
            Orientation = Orientation.Horizontal;
            
            int appFontSize = LoginUserSession._appFontSize;
            string appScreenSize = LoginUserSession._appScreenSize;
            // Within each screen size, larger fonts get a smaller left indent: the default font
            // gets the widest, 13 gets five less and 14 gets ten less. For example, Medium with
            // size 14 gives 35, while Medium with 12 gives 45.
            if (appScreenSize == "Small")
            {
                if (appFontSize == 13)
                {
                    this.Margin = new Thickness(35, 5, 5, 5);
                }
                else if (appFontSize == 14)
                {
                    this.Margin = new Thickness(30, 5, 5, 5);
                }
                else
                {
                    this.Margin = new Thickness(40, 5, 5, 5);
                }
            }
            else if (appScreenSize == "Large")
            {
                if (appFontSize == 13)
                {
                    this.Margin = new Thickness(55, 5, 10, 5);
                }
                else if (appFontSize == 14)
                {
                    this.Margin = new Thickness(50, 5, 10, 5);
                }

                else
                {
                    this.Margin = new Thickness(60, 5, 10, 5);
                }
            }
            else if (appScreenSize == "Medium")
            {
                if (appFontSize == 13)
                {
                    this.Margin = new Thickness(40, 5, 5, 5);
                }
                else if (appFontSize == 14)
                {
                    this.Margin = new Thickness(35, 5, 5, 5);
                }

                else
                {
                    this.Margin = new Thickness(45, 5, 5, 5);
                }
            }
            else
            {
                this.Margin = new Thickness(45, 5, 5, 5);
            }
        }
    }
}

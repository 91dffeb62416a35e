/*
 * Produces an inline text run preset to a single asterisk in red at ultra-bold weight; callers can
 * still overwrite these values afterwards.
 */
using System.Windows.Controls;
using System.Windows.Media;

namespace Scheduler.ControlFactory
{
    public class CustomRun : System.Windows.Documents.Run
    {
        public CustomRun()
            : base()
        {

            this.Text = "*";
            this.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red);
            this.FontWeight = System.Windows.FontWeights.UltraBold;

        }
    }
}

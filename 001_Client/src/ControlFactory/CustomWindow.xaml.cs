/*
 * Hosts a user control or a grid in a styled popup window with configurable OK and Cancel buttons.
 * It reports how it closed through public flags that the caller reads after it closes. The four
 * constructors differ in content type and in which click handlers they wire. The plain versions
 * wire OK, and for grids also wire Cancel as a clear. The versions with the extra bool preset
 * OKClicked to true and wire Cancel and the close button to set it false. Escape closes the window
 * with OKClicked false in every version, and a maximise toggle moves the window between the
 * top-left corner and a saved position.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Scheduler.ControlFactory
{
	/// <summary>
	/// Interaction logic for CustomWindow.xaml
	/// </summary>
    public partial class CustomWindow : Window
    {
        /// <summary>
        /// Loaded from MyStyles.xaml in each constructor; it supplies the border background and the
        /// shared button style.
        /// </summary>
        public ResourceDictionary MyStyle;
        /// <summary>
        /// The caller reads this after closing to learn whether the dialog was accepted; the
        /// constructors that take a bool start it as true.
        /// </summary>
        public bool OKClicked=false;
        /// <summary>
        /// Only the Cancel handler wired by the grid constructor sets this, which lets the caller
        /// tell a clear apart from a plain cancel.
        /// </summary>
        public bool ClearClicked = false;
        /// <summary>
        /// While true, btnOk_Click ignores clicks and the window stays open.
        /// </summary>
        public bool isOkClickEventDisabled = false;
        /// <summary>
        /// IsMaximized, _left and _top keep the state and position from before maximising, so a
        /// restore can return to them.
        /// </summary>
        bool IsMaximized = false;
        double _left = 0;
        double _top = 0;

        /// <summary>
        /// Cancel is shown only when its title is non-empty, and OK collapses when its title is
        /// empty. This constructor attaches no Cancel click handler.
        /// </summary>
        public CustomWindow(UserControl uc, string okTitle, string cancelTitle, string title)
		{
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            
            // The content is added before the styles load; adding a control that already has a
            // parent makes Add throw.
            contentGrid.Children.Add(uc);
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);

            border.Background =(Brush)MyStyle["PopupWindowBorderBackground"];

            if (!String.IsNullOrEmpty(cancelTitle))
            {
                btnCancel.Visibility = Visibility.Visible;
            }
            if (String.IsNullOrEmpty(okTitle))
            {
                btnOk.Visibility = Visibility.Collapsed;
            }
            lblHeader.Text = title;
            btnOk.Content = okTitle;
            btnCancel.Content = cancelTitle;
            btnOk.Margin = new Thickness(5);
            btnCancel.Margin = new Thickness(5);
            btnCancel.Style = (Style)MyStyle["btnStyle"];
            btnOk.Style = (Style)MyStyle["btnStyle"];
            btnOk.Click += new RoutedEventHandler(btnOk_Click);
            this.PreviewKeyUp += new KeyEventHandler(CustomWindow_PreviewKeyUp);

		}
        /// <summary>
        /// Like the user-control version, but OK uses btnGridOk_Click, which does not check
        /// isOkClickEventDisabled, and Cancel sets ClearClicked.
        /// </summary>
        public CustomWindow(Grid grid, string okTitle, string cancelTitle, string title)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            contentGrid.Children.Add(grid);
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);

            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];
            if (!String.IsNullOrEmpty(cancelTitle))
            {
                btnCancel.Visibility = Visibility.Visible;
            }
            if (String.IsNullOrEmpty(okTitle))
            {
                btnOk.Visibility = Visibility.Collapsed;
            }
            lblHeader.Text = title;
            btnOk.Content = okTitle;
            btnCancel.Content = cancelTitle;
            btnOk.Margin = new Thickness(5);
            btnCancel.Margin = new Thickness(5);
            btnCancel.Style = (Style)MyStyle["btnStyle"];
            btnOk.Style = (Style)MyStyle["btnStyle"];
            btnOk.Click += new RoutedEventHandler(btnGridOk_Click);
            btnCancel.Click += new RoutedEventHandler(btnClear_Click);
            this.PreviewKeyUp += new KeyEventHandler(CustomWindow_PreviewKeyUp);

        }

        /// <summary>
        /// The bool argument only selects this overload; its value is never read. OKClicked starts
        /// true, so any close that does not reset it reports acceptance. Cancel, the close button
        /// and Escape reset it, and no OK click handler is attached here.
        /// </summary>
        public CustomWindow(UserControl uc, string okTitle, string cancelTitle, string title, bool val)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();

            contentGrid.Children.Add(uc);
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);

            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];

            if (!String.IsNullOrEmpty(cancelTitle))
            {
                btnCancel.Visibility = Visibility.Visible;
            }
            if (String.IsNullOrEmpty(okTitle))
            {
                btnOk.Visibility = Visibility.Collapsed;
            }
            lblHeader.Text = title;
            btnOk.Content = okTitle;
            btnCancel.Content = cancelTitle;
            btnOk.Margin = new Thickness(5);
            btnCancel.Margin = new Thickness(5);
            btnCancel.Style = (Style)MyStyle["btnStyle"];
            btnOk.Style = (Style)MyStyle["btnStyle"];
            OKClicked = true;
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnClose.Click += new RoutedEventHandler(btnCloseAsCancel_Click);
            this.PreviewKeyUp += new KeyEventHandler(CustomWindow_PreviewKeyUp);

        }

        /// <summary>
        /// Grid counterpart of the bool overload, with the same preset flag and the same handler
        /// wiring.
        /// </summary>
        public CustomWindow(Grid grid, string okTitle, string cancelTitle, string title, bool val)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            contentGrid.Children.Add(grid);
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);

            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];
            if (!String.IsNullOrEmpty(cancelTitle))
            {
                btnCancel.Visibility = Visibility.Visible;
            }
            if (String.IsNullOrEmpty(okTitle))
            {
                btnOk.Visibility = Visibility.Collapsed;
            }
            lblHeader.Text = title;
            btnOk.Content = okTitle;
            btnCancel.Content = cancelTitle;
            btnOk.Margin = new Thickness(5);
            btnCancel.Margin = new Thickness(5);
            btnCancel.Style = (Style)MyStyle["btnStyle"];
            btnOk.Style = (Style)MyStyle["btnStyle"];
            OKClicked = true;
            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnClose.Click += new RoutedEventHandler(btnCloseAsCancel_Click);
            this.PreviewKeyUp += new KeyEventHandler(CustomWindow_PreviewKeyUp);

        }

        /// <summary>
        /// Only the bool overloads wire this to the close button, which makes closing act like
        /// Cancel.
        /// </summary>
        private void btnCloseAsCancel_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = false;
            Close();
        }
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = false;
            Close();
        }

        /// <summary>
        /// Sets both flags, so the caller can tell a clear request from acceptance; acceptance
        /// leaves ClearClicked false.
        /// </summary>
        private void btnClear_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = false;
            ClearClicked = true;
            Close();
        }

        public void btnOk_Click(object sender, RoutedEventArgs e)
        {
            if(!isOkClickEventDisabled){
            OKClicked = true;
            Close();
            }
        }
        private void btnGridOk_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = true;
            Close();
        }

        /// <summary>
        /// Marks the dialog as accepted but leaves the window open.
        /// </summary>
        private void btnOkKeepOpen_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = true;
        }
        /// <summary>
        /// PreviewKeyUp reaches the window before child controls handle the key, so Escape closes
        /// the window even when a child has focus.
        /// </summary>
        private void CustomWindow_PreviewKeyUp(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                OKClicked = false;
                Close();
            }
        }       

        /// <summary>
        /// Closes without changing OKClicked, so the result reported is whatever the flag already
        /// holds.
        /// </summary>
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// DragMove lets the header act as a title bar; it must run while the left mouse button is
        /// held down.
        /// </summary>
        private void lblHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// The first click saves Left and Top and moves the window to 0,0 without resizing it. The
        /// next click restores the saved position and sets a fixed 1050 by 700 size, whatever the
        /// size was before.
        /// </summary>
        private void btnMax_Click(object sender, RoutedEventArgs e)
        {
            Button btnMax = sender as Button;
            
            if (IsMaximized == false)
            {
                IsMaximized = true;
                btnMax.Content = 2;
                btnMax.ToolTip = "Restore Down";
                _left = Left;
                _top = Top;
                Top = 0;
                Left = 0;
            }
            else if (IsMaximized == true)
            {
                IsMaximized = false;
                btnMax.Content = 1;
                btnMax.ToolTip = "Maximized";
                this.Height = 700;
                this.Width = 1050;
                Top = _top;
                Left = _left;
            }
        }
	}
}

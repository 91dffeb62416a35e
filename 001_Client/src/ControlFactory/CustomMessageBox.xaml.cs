/*
 * Implements a popup message window. Each constructor loads MyStyles.xaml, applies its border
 * brush and button style, puts the text into lblMessage and the enum name into lblHeader, and
 * focuses OK once loaded. The first constructor leaves Cancel's visibility as defined in the XAML,
 * the other two make Cancel visible, and the last also replaces both button captions. Cancel and
 * the close button call Close, OK sets the public OKClicked flag, and pressing on the header drags
 * the window.
 */
using System.Windows;
using System.Windows.Input;
using System;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Effects;

namespace Scheduler.ControlFactory
{
    /// <summary>
    /// The chosen member's ToString becomes the header text; for example, MessageType.Error shows
    /// "Error".
    /// </summary>
    public enum MessageType { Message, Error, Warning }

    public partial class CustomMessageBox : Window
    {
        ResourceDictionary MyStyle;//if you want some style to be applied to all CustomButton in the entire projectmaintain a resource dictionary
        //and store all the styles in it and add it to Application level of resource Dictionary so that it'll be automatically
        //applied to all the controls declared in XAML and this .cs, of current type

        public bool OKClicked = false;
      
        /// <summary>
        /// Used for a plain notice: this constructor attaches only the Loaded focus handler, with
        /// no Click handlers for OK or Cancel.
        /// </summary>
        public CustomMessageBox(MessageType msgType, string content)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);
            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];
            btnClose.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnOk.Style = (System.Windows.Style)MyStyle["btnStyle"];
            lblMessage.Text = content;
            lblHeader.Text = msgType.ToString();

            Loaded += new RoutedEventHandler(CustomMessageBox_Loaded);
        }

        /// <summary>
        /// Makes Cancel visible, spaces the two buttons with a 10-pixel right margin on OK and a
        /// 5-pixel left margin on Cancel, and attaches the OK and Cancel Click handlers.
        /// </summary>
        public CustomMessageBox(MessageType msgType, string content, bool OKnCancel)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);
            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];
            btnClose.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnCancel.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnOk.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnCancel.Visibility = Visibility.Visible;            
            btnOk.Margin = new Thickness(0, 0, 10, 0);
            btnCancel.Margin = new Thickness(5,0,0,0);
            lblMessage.Text = content;
            lblHeader.Text = msgType.ToString();

            btnCancel.Click +=new RoutedEventHandler(btnCancel_Click);
            btnOk.Click +=new RoutedEventHandler(btnOk_Click);
            Loaded += new RoutedEventHandler(CustomMessageBox_Loaded);
        }

        /// <summary>
        /// Same layout as the previous overload, but it also sets the OK and Cancel captions from
        /// okTitle and cancelTitle.
        /// </summary>
        public CustomMessageBox(MessageType msgType, string content, string okTitle,string cancelTitle)
        {
            InitializeComponent();
            MyStyle = new ResourceDictionary();
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/MyStyles.xaml", UriKind.RelativeOrAbsolute);
            border.Background = (Brush)MyStyle["PopupWindowBorderBackground"];
            btnClose.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnCancel.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnOk.Style = (System.Windows.Style)MyStyle["btnStyle"];
            btnCancel.Visibility = Visibility.Visible;
            btnOk.Margin = new Thickness(0, 0, 10, 0);
            btnOk.Content = okTitle;
            btnCancel.Margin = new Thickness(5, 0, 0, 0);
            btnCancel.Content = cancelTitle;
            lblMessage.Text = content;
            lblHeader.Text = msgType.ToString();

            btnCancel.Click += new RoutedEventHandler(btnCancel_Click);
            btnOk.Click += new RoutedEventHandler(btnOk_Click);
            Loaded += new RoutedEventHandler(CustomMessageBox_Loaded);
        }

        /// <summary>
        /// This handler only sets the flag and calls no Close.
        /// </summary>
        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            OKClicked = true;   
        }

        /// <summary>
        /// Closes without touching OKClicked, so the flag stays false unless OK was pressed first.
        /// </summary>
        void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Moves keyboard focus to OK once the window has loaded.
        /// </summary>
        void CustomMessageBox_Loaded(object sender, RoutedEventArgs e)
        {
            btnOk.Focus();
        }
                             
        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void lblHeader_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove must run while the left mouse button is down, which is why it sits in the
            // MouseLeftButtonDown handler; the window then follows the pointer until the button is
            // released.
            this.DragMove();
        }
    }
}

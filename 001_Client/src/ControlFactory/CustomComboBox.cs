/*
 * Builds an editable combo box styled from a resource dictionary, with its font taken from the
 * login session, and watches for a Ctrl then N key sequence. KeyDown sets a per-instance flag when
 * either Ctrl key goes down. A later KeyUp of N with that flag set stores the box in the static
 * selfComboBox field and raises the static accountWindowOpened flag for other code to read. The
 * static fields are shared by every instance, so the last box to see the sequence is the one
 * recorded.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using Scheduler.CommonLib;
using System.Windows.Input;
using System.Windows.Media;

namespace Scheduler.ControlFactory
{
    public class CustomComboBox : ComboBox
    {
        public static bool accountWindowOpened = false;
        public static int typeIdOfComboBox = 0;
        public static int UCTypeIdOfComboBox = 0;
        bool clicked = false;
        /// <summary>
        /// Starts as a fresh instance, so the field is not null even before any key sequence has
        /// happened.
        /// </summary>
        public static CustomComboBox selfComboBox = new CustomComboBox();
        int typeId = 0;
        int uCTypeId = 0;


        public int TypeId
        {
            get { return typeId; }
            set { typeId = value; }
        }

        public int UCTypeId
        {
            get { return uCTypeId; }
            set { uCTypeId = value; }
        }

        public CustomComboBox()
        {
            ResourceDictionary MyStyle = new ResourceDictionary();
            MyStyle.Source = new Uri("pack://application:,,,/Scheduler;component/Resources/CustomStyle.xaml", UriKind.RelativeOrAbsolute);
            this.Style = (Style)MyStyle["ComboBoxStyle"];
            this.Height = 25;
            this.Width = 200;
            IsEditable = true;
            this.FontSize = 12;
            
            string fontStyle = LoginUserSession._appFontStyle;

            // The session font size replaces the 12 set just above; only the font family is
            // guarded against null.
            this.FontSize = LoginUserSession._appFontSize;
            if(LoginUserSession._appFontType!=null)
            this.FontFamily = new FontFamily(LoginUserSession._appFontType);
            if (fontStyle == "Bold")
            {
                this.FontWeight = FontWeights.Bold;
            }

            Padding = new System.Windows.Thickness(2, 4, 0, 0);

            this.KeyDown += new KeyEventHandler(CustomComboBox_KeyDown);
            this.KeyUp += new KeyEventHandler(CustomComboBox_KeyUp);
        }

        /// <summary>
        /// The clicked flag stays set until an N key-up consumes it, because releasing Ctrl does
        /// not reset it.
        /// </summary>
        private void CustomComboBox_KeyUp(object sender, KeyEventArgs e)
        {

            if (clicked)
            {
                if (e.Key == Key.N)
                {
                    selfComboBox = sender as CustomComboBox;
                    accountWindowOpened = true;
                    clicked = false;
                }
            }
        }

        private void CustomComboBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.LeftCtrl || e.Key == Key.RightCtrl)
            {
                clicked = true;
            }
        }
    }
}

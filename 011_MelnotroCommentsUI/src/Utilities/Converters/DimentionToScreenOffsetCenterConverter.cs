/*
 * Converts a dialog width or height into the screen coordinate that centres the dialog on the
 * working area of the screen holding the main window. It is meant for one-way bindings, since
 * ConvertBack does nothing.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Forms;
using Melnotro.Comments.Helpers;

namespace Melnotro.Comments.UI.Utilities.Converters
{
    [ValueConversion(typeof(double), typeof(double))]
    public class DimentionToScreenOffsetCenterConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that cannot be parsed as a double gives 0.
            double result = 0;
            Dimention dimention = Dimention.Width;
            if(parameter != null)
            {
                // Width is the default; only a parameter that matches Height through
                // CommonHelper.SameText selects the vertical case.
                if(CommonHelper.SameText(parameter.ToString(), nameof(Dimention.Height)))
                {
                    dimention = Dimention.Height;
                }
            }

            if(double.TryParse(value?.ToString(), out double original))
            {
                var screen = Screen.FromHandle(DxpHelper.GetMainWindowHandle());
                switch(dimention)
                {
                    case Dimention.Width:
                        // The working-area offset is added in both branches, whether it is
                        // negative or positive. For example, Left 1920, Width 1920 and a dialog
                        // 600 wide give (1920 - 600) / 2 + 1920 = 2580.
                        result = (screen.WorkingArea.Width - original) / 2;
                        if(screen.WorkingArea.Left < 0)//left is off the screen
                        {
                            result = screen.WorkingArea.Left + result;
                        }
                        else if(screen.WorkingArea.Left > 0)
                        {
                            result += screen.WorkingArea.Left;
                        }

                        break;
                    case Dimention.Height:
                        // Works like the width case along Top and Height. For example, Top -1080,
                        // Height 1080 and a dialog 480 high give 300 - 1080 = -780.
                        result = (screen.WorkingArea.Height - original) / 2;
                        if(screen.WorkingArea.Top < 0)//top is above the screen
                        {
                            result = screen.WorkingArea.Top + result;
                        }
                        else if(screen.WorkingArea.Top > 0)
                        {
                            result += screen.WorkingArea.Top;
                        }

                        break;
                }
            }
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.Data.Binding.DoNothing;
        }
    }
}

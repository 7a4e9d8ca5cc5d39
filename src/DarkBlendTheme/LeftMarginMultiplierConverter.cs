/*
 * Turns a TreeViewItem into a left margin of Length times its nesting depth, so each level is
 * indented one step further. Any other value gets a zero margin.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace DarkBlendTheme
{
    public class LeftMarginMultiplierConverter : IValueConverter
    {
        public double Length { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var item = value as TreeViewItem;
            if (item == null)
            {
                return new Thickness(0);
            }
            // With Length 19, an item two levels below the top gets a left margin of 38.
            return new Thickness(Length * item.GetDepth(), 0, 0, 0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

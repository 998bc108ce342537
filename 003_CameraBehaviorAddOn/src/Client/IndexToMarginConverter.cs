/*
 * Maps an item index to a WPF margin that leaves a 3-unit gap toward earlier items. Index 0 gets
 * none and 1 gets left 3. Even indices from 2 get top 3, and odd indices from 3 get left 3 and top
 * 3.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CameraBehaviorAddOn.Client
{
    public class IndexToMarginConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed int; any other type throws on this cast.
            int index = (int)value;
            if (index == 0)
                return new Thickness(0);
            else if (index == 1)
                return new Thickness(3, 0 , 0 , 0);
            else if (index % 2 == 0)
                return new Thickness(0, 3, 0, 0);
            else
                return new Thickness(3, 3, 0, 0);
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter works one way only.
            throw new NotSupportedException();
        }
    }


}

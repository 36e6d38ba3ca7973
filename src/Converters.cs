/*
 * WPF binding converters that turn bound values into display forms: an integer into text and back
 * again, a boolean into one of two fixed brushes, and a boolean into one of two configurable
 * strings. Each Convert handles a null input on its own terms. Only Converter_integer converts
 * back, so the others suit one-way bindings. A non-null value given to a brush or string converter
 * must be a boolean, because the unboxing cast throws for any other type.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using System.IO.Ports;
using System.Security.Cryptography;
using System.Windows.Threading;
using MtTn43WiHZFsYMD38Ij;
using System.Runtime.CompilerServices;


namespace InterconnectMapper
{
    /// <summary>
    /// Converts an integer to text for an editable field and parses it back. A null source shows as
    /// "0", and any other value shows through ToString(), so 42 becomes "42".
    /// </summary>
    public class Converter_integer : System.Windows.Data.IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string zeroVal = "0";
            if (value != null)
            {
                zeroVal = value.ToString();
            }

            return zeroVal;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int zeroVal = 0;
            if (value != null)
            {
                // The cast and the parse are both inside the try, so a non-string value, "12a", or
                // a number beyond int range all fall back to 0 instead of throwing into the
                // binding.
                try
                {
                    zeroVal = int.Parse((string)value);
                }
                catch
                {

                }
            }
            return zeroVal;
        }
    }

    /// <summary>
    /// Maps true to LightGreen and false to White. A null input returns a null brush, which leaves
    /// the property without a brush rather than choosing either colour.
    /// </summary>
    public class Converter_SelectingColor : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush defBrush = null;
            if (value != null)

            {
                defBrush = ((bool)value? Brushes.LightGreen : Brushes.White);
            }

            return defBrush;
        }

        /// <summary>
        /// Returning null means edits never flow back to the source.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    //G:R
    public class Converter_Green_Red : IValueConverter
    {
        /// <summary>
        /// Maps true to Green and false to Red, and null to a null brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush defBrush = null;
            if (value != null)

            {
                defBrush = ((bool)value ? Brushes.Green : Brushes.Red);
            }

            return defBrush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
           return null;
        }
    }
    /// <summary>
    /// Maps true to Red and false to LightGray, and null to a null brush.
    /// </summary>
    public class Converter_Red_LightGray : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush defBrush = null;
            if (value != null)

            {
                defBrush = ((bool)value ? Brushes.Red : Brushes.LightGray);
            }

            return defBrush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    //R:W
    public class Converter_Red_White : IValueConverter
    {
        /// <summary>
        /// Maps true to Red and false to White, and null to a null brush.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush defBrush = null;
            if (value != null)

            {
                defBrush = ((bool)value ? Brushes.Red : Brushes.White);
            }

            return defBrush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }

    }
    /// <summary>
    /// Maps true to White and false to Red, the reverse of Converter_Red_White, and null to a null
    /// brush.
    /// </summary>
    public class Converter_White_Red : IValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)] 
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            SolidColorBrush defBrush = null;
            if (value != null)

            {
                defBrush = ((bool)value ? Brushes.White : Brushes.Red);
            }

            return defBrush;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }

    /// <summary>
    /// Maps a boolean to one of two strings that are set on the converter instance, usually as
    /// properties in markup. Both strings start as null, so if one is left unset, its case displays
    /// nothing.
    /// </summary>
    public class BoolToStringConverter : IValueConverter
    {
        private string falseValue;
        private string trueValue;

        public string FalseValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.falseValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.falseValue = value;
            }
        }

        public string TrueValue
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return this.trueValue;
            }
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                this.trueValue = value;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value and false both give FalseValue, so an unset source reads the same as
            // false.
            if (value == null)
                return this.FalseValue;
            if ((bool)value == false)
                return this.FalseValue;
            return this.TrueValue;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }




}

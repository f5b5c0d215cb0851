/*
 * Two property-grid converters. DecimalHexTypeConverter shows any integer as "0x" hex and parses
 * hex or decimal text back into the property's type. SignatureTypeConverter shows a 32-bit value
 * as four ASCII characters, low byte first.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Uefi
{
    /// <summary>
    /// Shows numeric properties in hex ("0x1000") in the property grid, and parses the text back,
    /// "0x" as hex and plain digits as decimal, into the property's own type.
    /// </summary>
    class DecimalHexTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                // Signed types go through Int64, so negatives become two's-complement ulongs;
                // unsigned types use ToUInt64.
                ulong number = value is int || value is short || value is long || value is sbyte
                    ? unchecked((ulong)Convert.ToInt64(value)) : Convert.ToUInt64(value);
                // Masking keeps an int at 32 bits, so -1 shows as 0xFFFFFFFF rather than 16 hex
                // digits.
                if (value is int) number &= 0xFFFFFFFF;
                return "0x" + number.ToString("X");
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            if (text != null)
            {
                text = text.Trim();
                // Parse is used here, not TryParse, so text that is not a number throws instead of
                // becoming zero.
                ulong number = text.StartsWith("0x", StringComparison.OrdinalIgnoreCase)
                    ? ulong.Parse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture)
                    : ulong.Parse(text, CultureInfo.InvariantCulture);
                // Without a property descriptor the target type is taken to be int.
                Type type = context != null && context.PropertyDescriptor != null ? context.PropertyDescriptor.PropertyType : typeof(int);
                if (type == typeof(int))
                {
                    // Going through uint lets "0xFFFFFFFF" become -1; bits above 32 are dropped.
                    return unchecked((int)(uint)number);
                }
                // ChangeType throws when the number does not fit, as with 0x100 for a byte
                // property.
                return Convert.ChangeType(number, type, CultureInfo.InvariantCulture);
            }
            return base.ConvertFrom(context, culture, value);
        }
    }

    /// <summary>
    /// Shows a 32-bit signature as its four ASCII characters, such as "_FVH".
    /// </summary>
    class SignatureTypeConverter : TypeConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value != null)
            {
                return System.Text.Encoding.ASCII.GetString(BitConverter.GetBytes(Convert.ToUInt32(value)));
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
    }
}

/*
 * Shows booleans as "No" and "Yes" and reads those two exact strings back, leaving every other
 * conversion to BooleanConverter.
 */
using System;
using System.ComponentModel;

namespace DotNet.Utils.TypeConverters
{
	public class YesNoConverter : BooleanConverter
	{
		private string[] _values = new string[] { "No", "Yes" };

		public override object ConvertTo(ITypeDescriptorContext context,
										 System.Globalization.CultureInfo culture, 
										 object value, 
										 Type destinationType)
		{
			if (value is bool && destinationType == typeof(System.String))
			{
				// Index 0 holds "No" and index 1 holds "Yes", so true maps to "Yes".
				return _values[(bool)value ? 1 : 0];
			}
			return base.ConvertTo(context, culture, value, destinationType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context,
										   System.Globalization.CultureInfo culture,
										   object value)
		{
			var inValue = value as string;
			// The comparison is ordinal and case-sensitive, so "yes", or a non-string value that
			// the as cast turns into null, falls through to the base converter.
			if (_values[0] == inValue) return false;
			if (_values[1] == inValue) return true;
			return base.ConvertFrom(context, culture, value);
		}
	}
}

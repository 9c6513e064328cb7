/*
 * Converts enum values to and from text for display in a property grid or similar component. It
 * uses a member's Description attribute where one exists and the member name otherwise.
 */
using System;
using System.Globalization;
using System.ComponentModel;

namespace DotNet.Utils.TypeConverters
{
	public class EnumDescriptionConverter : EnumConverter
	{
		private readonly Type _enumType;
		public EnumDescriptionConverter(Type type)
			: base(type)
		{
			_enumType = type;
		}

		public override bool CanConvertTo(ITypeDescriptorContext context, Type destType)
		{
			return destType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destType)
		{
			// GetName gives null for a value with no named member, such as a flags combination;
			// that value is shown by ToString.
			string name = Enum.GetName(_enumType, value);
			if (name == null)
				return value.ToString();
			// The field found by name is the static enum member, which is where the Description
			// attribute sits.
			System.Reflection.FieldInfo fi = _enumType.GetField(name);
			DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));

			if (dna != null)
				return dna.Description;
			return value.ToString();
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type srcType)
		{
			return srcType == typeof(string);
		}

		/// <summary>
		/// Compares the text with each member's Description first. If none matches, Enum.Parse
		/// treats the text as a member name and throws if it is neither.
		/// </summary>
		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			foreach (var fi in _enumType.GetFields())
			{
				DescriptionAttribute dna = (DescriptionAttribute)Attribute.GetCustomAttribute(fi, typeof(DescriptionAttribute));
				if (dna != null && (string)value == dna.Description)
					return Enum.Parse(_enumType, fi.Name);
			}
			return Enum.Parse(_enumType, (string)value);
		}
	}
}

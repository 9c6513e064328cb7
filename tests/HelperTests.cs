using System;
using System.ComponentModel;
using DotNet.Utils.ExecutableExt;
using DotNet.Utils.MathExt;
using DotNet.Utils.TypeConverters;
using Xunit;

namespace DotNet.Utils.Tests
{
	public class HelperTests
	{
		[Fact]
		public void MessengerIsFirstInFirstOut()
		{
			var messenger = new Messenger();
			messenger.SendMessage("a");
			messenger.SendMessage("b");
			Assert.Equal(2, messenger.MessageCount);
			Assert.Equal("a", messenger.GetMessage());
			Assert.Equal("b", messenger.GetMessage());
			// An empty messenger throws rather than returning null.
			Assert.Throws<InvalidOperationException>(() => messenger.GetMessage());
		}

		[Fact]
		public void ToleranceComparisons()
		{
			// |1.0 - 1.05| = 0.05 is within 0.1; 0.2 is not. IsNotEqual is the inverse.
			Assert.True(MathExt.Utils.IsEqual(1.0, 1.05, 0.1));
			Assert.False(MathExt.Utils.IsEqual(1.0, 1.2, 0.1));
			Assert.True(MathExt.Utils.IsNotEqual(1.0, 1.2, 0.1));
			Assert.False(MathExt.Utils.IsNotEqual(1.0, 1.05, 0.1));
		}

		[Fact]
		public void VectorArithmetic()
		{
			var v = new Vector(3, 4);
			Assert.Equal(5, v.Magnitude());
			// 3/5 and 4/5 of the magnitude 5.
			Assert.Equal("0.6,0.8", v.Normalized().ToString("0.0#", null));
			// Vector times vector is the dot product: 3·1 + 4·2 = 11.
			Assert.Equal(11, v * new Vector(1, 2));
			Assert.Equal("4,6", (v + new Vector(1, 2)).ToString());
			Assert.Equal("2,2", (v - new Vector(1, 2)).ToString());
			Assert.Equal("6,8", (2 * v).ToString());
			// Both + and * need vectors of the same dimension.
			Assert.Throws<ArgumentException>(() => v + new Vector(1, 2, 3));
			Assert.Throws<ArgumentException>(() => v * new Vector(1));

			// ToArray hands out a copy, so changing it leaves v alone.
			var copy = v.ToArray();
			copy[0] = 9;
			Assert.Equal(3, v[0]);
		}

		public enum Colour
		{
			[Description("Light red")]
			Red,
			Blue
		}

		/// <summary>
		/// Properties as a PropertyGrid finds their converters.
		/// </summary>
		public class Shown
		{
			[TypeConverter(typeof(YesNoConverter))]
			public bool Flag { get; set; }

			[TypeConverter(typeof(EnumDescriptionConverter))]
			public Colour Colour { get; set; }
		}

		[Fact]
		public void YesNoConverterBothWays()
		{
			// The converter is read through TypeDescriptor, so the TypeConverter attribute counts
			// as it does in a PropertyGrid.
			var converter = TypeDescriptor.GetProperties(typeof(Shown))["Flag"].Converter;
			Assert.Equal("Yes", converter.ConvertToString(true));
			Assert.Equal("No", converter.ConvertToString(false));
			Assert.Equal(true, converter.ConvertFromString("Yes"));
			Assert.Equal(false, converter.ConvertFromString("No"));
			// The bool's own text is accepted besides Yes and No.
			Assert.Equal(true, converter.ConvertFromString("True"));
		}

		[Fact]
		public void EnumDescriptionConverterBothWays()
		{
			var converter = TypeDescriptor.GetProperties(typeof(Shown))["Colour"].Converter;
			Assert.Equal("Light red", converter.ConvertToString(Colour.Red));
			// Members without a Description show their name; undefined values show their number.
			Assert.Equal("Blue", converter.ConvertToString(Colour.Blue));
			Assert.Equal("42", converter.ConvertToString((Colour)42));
			Assert.Equal(Colour.Red, converter.ConvertFromString("Light red"));
			Assert.Equal(Colour.Blue, converter.ConvertFromString("Blue"));
			// Text matching neither a description nor a name throws.
			Assert.Throws<ArgumentException>(() => converter.ConvertFromString("Green"));
		}
	}
}

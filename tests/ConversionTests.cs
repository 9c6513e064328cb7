using System;
using System.IO;
using Xunit;

namespace DotNet.Utils.Tests
{
	public class ConversionTests
	{
		[Fact]
		public void BytesAndTextConvertBothWays()
		{
			var bytes = new byte[] { 0x3f, 0x00, 0xab };
			// Each byte becomes two upper-case digits and a space, so the text ends in a space;
			// parsing accepts spaced and unspaced, lower-case text.
			Assert.Equal("3F 00 AB ", bytes.ByteArrayToHexString());
			Assert.Equal(bytes, bytes.ByteArrayToHexString().HexStringToByteArray());
			Assert.Equal(bytes, "3f00ab".HexStringToByteArray());
			Assert.Equal(new byte[] { 72, 105 }, "Hi".ConvertToByteArray());
			Assert.Equal("Hi", new byte[] { 72, 105 }.ConvertToString());
			// Bytes outside printable ASCII become '.': 10 and 200 here, while 65 and 126 stay.
			Assert.Equal("A.~.", new byte[] { 65, 10, 126, 200 }.ConvertToStringOneByOne());
		}

		[Fact]
		public void ArraysAreCutFilledAndRead()
		{
			var data = new byte[] { 1, 2, 3, 4 };
			Assert.Equal(new byte[] { 2, 3 }, data.SubArray(1, 2));
			// Start 3 plus length 2 runs past the 4 bytes.
			Assert.Throws<ArgumentException>(() => data.SubArray(3, 2));

			var large = new byte[100];
			large.MemSet(7);
			Assert.All(large, b => Assert.Equal(7, b));

			Assert.Equal(data, data.ToBinaryReader().ReadBytes(10));
			// Ints keep only their low byte: 256 gives 0, -1 gives 255.
			Assert.Equal(new byte[] { 1, 0, 255 }, new[] { 1, 256, -1 }.ToBinaryReader().ReadBytes(10));
		}

		[Fact]
		public void NumbersConvert()
		{
			Assert.Equal(new[] { 1, 0 }, new[] { true.ToInt(), false.ToInt() });
			Assert.Equal(new[] { true, false, false }, new[] { 1.ToBool(), 0.ToBool(), (-1).ToBool() });
			Assert.Equal(new[] { 2, 0 }, new[] { 1.25.CountDecimalPlaces(), 3.0.CountDecimalPlaces() });
			// Bytes are written in decimal without separators: 1, 23, 3 gives "1233"; true
			// reverses the byte order, giving "3231".
			Assert.Equal("1233", new byte[] { 1, 23, 3 }.ByteArrayToNumberString());
			Assert.Equal("3231", new byte[] { 1, 23, 3 }.ByteArrayToNumberString(true));
			Assert.Equal(new[] { FileAccess.Read, FileAccess.Write, FileAccess.ReadWrite }, Conversion.GetValues<FileAccess>());
		}
	}
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Runtime.CompilerServices;


namespace DotNet.Utils {
	/// <summary>
	/// Extension Methods ecapsulated into static classes.
	/// </summary>
    public static class Conversion {

		/// <summary>
		/// Converts a bool to int.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns>System.Int32.</returns>
		public static int ToInt(this bool value) {
			return value ? 1 : 0;
		}

		/// <summary>
		/// Converts an int to a bool.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <returns><c>true</c> if greater than 0, <c>false</c> otherwise.</returns>
		public static bool ToBool(this int value) {
			return value > 0;
		}

		/// <summary>
		/// Gets the values.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns>IEnumerable&lt;T&gt;.</returns>
		/// <example>
		///   <code>
		/// foreach (var interval in Conversion.GetValues&lt;PeriodicityEnum&gt;())
		/// {
		/// timeIntervalsAvailable.Add(interval.ToString());
		/// }
		/// </code>
		/// </example>
		public static IEnumerable<T> GetValues<T>() {
			return Enum.GetValues(typeof(T)).Cast<T>();
		}

		/// <summary>
		/// Arrays the data.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="data">The data.</param>
		/// <param name="index">The index.</param>
		/// <param name="length">The length.</param>
		/// <returns>T[][][].</returns>
		/// <example>
		/// The following example shows how to create a sub array from an existing array.
		/// <code>
		/// var newArray = array.SubArray(0,10);
		/// </code>
		/// </example>
		public static T[] SubArray<T>(this T[] data, int index, int length) {
			// Throws if index plus length runs past the end of data; a length of zero returns an
			// empty array.
			T[] result = new T[length];
			System.Array.Copy(data, index, result, 0, length);
			return result;
		}

		/// <summary>
		/// Converts to bytearray.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <returns>System.Byte[].</returns>
		public static byte[] ConvertToByteArray(this string text) {
			// ASCII turns every character above 127 into '?', while ConvertToString decodes bytes
			// as UTF-8, so a round trip is only exact for ASCII text.
			return System.Text.Encoding.ASCII.GetBytes(text);
		}

		/// <summary>
		/// Converts to string.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <returns>System.String.</returns>
		public static string ConvertToString(this byte[] array) {
			return Encoding.UTF8.GetString(array, 0, array.Length);
		}

		/// <summary>
		/// Converts to stringonebyone.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <returns>System.String.</returns>
		public static string ConvertToStringOneByOne(this byte[] array) {
			string output = "";
			foreach (char character in array) {
				// Only printable ASCII, 32 through 126, is kept; every other byte becomes '.', as
				// in a hex dump.
				output += character >= 32 && character <= 126 ? character.ToString() : ".";
			}
			return output;
		}

		/// <summary>
		/// Hexstrings to byte array.
		/// </summary>
		/// <param name="s">The s.</param>
		/// <returns>System.Byte[].</returns>
		/// <example>
		/// The example shows how a string can be converted to the equivalent byte array.
		/// <code>
		/// var bytes = "3f00408b8f846b00080003".HexStringToByteArray();
		/// </code>
		/// </example>
		public static byte[] HexStringToByteArray(this string s) {
			// Spaces are removed, so output from ByteArrayToHexString parses back. An odd number
			// of digits throws when the last Substring runs short.
			s = s.Replace(" ", "");
			byte[] buffer = new byte[s.Length / 2];
			for (int i = 0; i < s.Length; i += 2) buffer[i / 2] = Convert.ToByte(s.Substring(i, 2), 16);
			return buffer;
		}


        /// <summary>
        /// Converts and array of bytes to a hex string value.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>A hex string value stating the contents of the data.</returns>
        public static string ByteArrayToHexString(this byte[] data) {
			StringBuilder sb = new StringBuilder(data.Length * 3);
			foreach (byte b in data)
				sb.Append(Convert.ToString(b, 16).PadLeft(2, '0').PadRight(3, ' '));
			return sb.ToString().ToUpper();
		}

		/// <summary>
		/// Bytes the array to number string.
		/// </summary>
		/// <param name="data">The data.</param>
		/// <param name="reverse">if set to <c>true</c> [reverse].</param>
		/// <returns>System.String.</returns>
		public static string ByteArrayToNumberString(this byte[] data, bool reverse = false) {
			var bytes = reverse ?  data.Reverse() : data;
			string output = "";
			foreach (var value in bytes) {
				// Decimal values are joined with no separator; for example {1, 23} gives "123",
				// which is the same as {12, 3}.
				output += value.ToString();
			}
			return output;
		}
		/// <summary>
		/// Counts the decimal places.
		/// </summary>
		/// <param name="number">The number.</param>
		/// <returns>System.Int32.</returns>
		/// <remarks>https://stackoverflow.com/questions/1868691/how-do-i-get-the-number-of-digits-after-decimal-in-a-decimal-number</remarks>
		public static int CountDecimalPlaces(this double number) {
			// Byte 2 of the decimal's flags word is its scale; for example 1.25 gives 2. Values
			// outside the decimal range throw on the cast.
			return BitConverter.GetBytes(decimal.GetBits((decimal)number)[3])[2];
		}


		/// <summary>
		/// Convert to Binary Reader
		/// </summary>
		/// <param name="data">The data.</param>
		/// <returns>System.IO.BinaryReader.</returns>
		/// <remarks>http://msdn.microsoft.com/en-us/library/aa369951(v=VS.85).aspx</remarks>
		public static BinaryReader ToBinaryReader(this byte[] data) {
			MemoryStream stream = new MemoryStream();
			stream.Write(data, 0, data.Length);
			stream.Position = 0;
			return new BinaryReader(stream);
		}

		/// <summary>
		/// Converts to an Int[] to a binaryreader.
		/// </summary>
		public static BinaryReader ToBinaryReader(this int[] data) {
			//Keeping this convert function so working code (when at version.. 2.0.1.2

			byte[] result = data.Select(element => (byte)element).ToArray();
			// Each int is cut to its low byte, so 256 becomes 0.
			return result.ToBinaryReader();
		}


		/// <summary>
		/// This is like the standard memset in C, a fast routine for initializing Array values.
		/// </summary>
		/// <param name="array">The array.</param>
		/// <param name="value">The value.</param>
		/// <exception cref="System.ArgumentNullException">array</exception>
		public static void MemSet(this byte[] array, byte value)
		{
			if (array == null)
			{
				throw new ArgumentNullException(nameof(array));
			}

			// The first 32 bytes are set one by one; after that each block copy doubles the filled
			// prefix, which cuts the number of copy calls.
			int block = 32, index = 0;
			int length = Math.Min(block, array.Length);

			//Fill the initial array
			while (index < length)
			{
				array[index++] = value;
			}

			length = array.Length;
			while (index < length)
			{
				// The source always starts at 0, and block never exceeds index, so the source
				// range is always already filled.
				Buffer.BlockCopy(array, 0, array, index, Math.Min(block, length - index));
				index += block;
				block *= 2;
			}

		}
	}
}

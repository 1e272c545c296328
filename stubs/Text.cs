// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), which no registry serves: text functions, with 1-based places.
using System;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
	public static class Text
	{
		public static Primitive GetLength(Primitive text)
		{
			return text.ToString().Length;
		}

		public static Primitive GetIndexOf(Primitive text, Primitive subText)
		{
			return text.ToString().IndexOf(subText.ToString(), StringComparison.Ordinal) + 1;
		}

		public static Primitive GetSubText(Primitive text, Primitive start, Primitive length)
		{
			return text.ToString().Substring(ToIndex(start), ToInteger(length));
		}

		public static Primitive GetSubTextToEnd(Primitive text, Primitive start)
		{
			return text.ToString().Substring(ToIndex(start));
		}

		public static Primitive ConvertToUpperCase(Primitive text)
		{
			return text.ToString().ToUpperInvariant();
		}

		private static int ToIndex(Primitive start)
		{
			return ToInteger(start) - 1;
		}

		private static int ToInteger(Primitive number)
		{
			// Parsing throws on empty or fractional text, unlike Small Basic, which converts such
			// values to a number.
			return int.Parse(number.ToString(), CultureInfo.InvariantCulture);
		}
	}
}

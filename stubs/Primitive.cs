// Stand-in for Small Basic's library (Microsoft.SmallBasic.Library), which no registry serves: the Primitive value, text that may be a number, or an array.
using System.Collections.Generic;
using System.Globalization;

namespace Microsoft.SmallBasic.Library
{
	public struct Primitive
	{
		private readonly string text;

		private readonly Dictionary<string, Primitive> array;

		private Primitive(string text, Dictionary<string, Primitive> array)
		{
			this.text = text;
			this.array = array;
		}

		public static implicit operator Primitive(int value)
		{
			return new Primitive(value.ToString(CultureInfo.InvariantCulture), null);
		}

		public static implicit operator Primitive(string value)
		{
			return new Primitive(value, null);
		}

		public static Primitive operator ==(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) == 0);
		}

		public static Primitive operator !=(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) != 0);
		}

		public static Primitive operator <(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) < 0);
		}

		public static Primitive operator >(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) > 0);
		}

		public static Primitive operator <=(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) <= 0);
		}

		public static Primitive operator >=(Primitive left, Primitive right)
		{
			return FromBoolean(Compare(left, right) >= 0);
		}

		public static Primitive operator +(Primitive left, Primitive right)
		{
			// Non-numeric operands count as 0 here, unlike Small Basic, whose + joins the two
			// texts when either side is not a number.
			return FromNumber(ToNumber(left) + ToNumber(right));
		}

		public static Primitive operator -(Primitive left, Primitive right)
		{
			return FromNumber(ToNumber(left) - ToNumber(right));
		}

		public static bool ConvertToBoolean(Primitive primitive)
		{
			return primitive.ToString() == bool.TrueString;
		}

		public static Primitive op_And(Primitive left, Primitive right)
		{
			return FromBoolean(ConvertToBoolean(left) && ConvertToBoolean(right));
		}

		public static Primitive SetArrayValue(Primitive value, Primitive array, Primitive index)
		{
			var values = array.array == null ? new Dictionary<string, Primitive>() : new Dictionary<string, Primitive>(array.array);
			values[index.ToString()] = value;
			return new Primitive(null, values);
		}

		public static Primitive GetArrayValue(Primitive array, Primitive index)
		{
			return array.array != null && array.array.TryGetValue(index.ToString(), out var value) ? value : "";
		}

		public override string ToString()
		{
			return text ?? "";
		}

		private static Primitive FromBoolean(bool value)
		{
			return value ? bool.TrueString : bool.FalseString;
		}

		private static Primitive FromNumber(decimal value)
		{
			return value.ToString(CultureInfo.InvariantCulture);
		}

		private static bool IsNumber(Primitive primitive, out decimal value)
		{
			return decimal.TryParse(primitive.ToString(), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
		}

		private static decimal ToNumber(Primitive primitive)
		{
			IsNumber(primitive, out var value);
			return value;
		}

		private static int Compare(Primitive left, Primitive right)
		{
			if (IsNumber(left, out var leftNumber) && IsNumber(right, out var rightNumber))
			{
				return leftNumber.CompareTo(rightNumber);
			}
			return string.CompareOrdinal(left.ToString(), right.ToString());
		}
	}
}

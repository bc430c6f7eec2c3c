// Replacement for the ScottGarland.BigInteger number library the game uses for money: a thin wrapper
// that hands every operation to System.Numerics.BigInteger, with the game's helpers (MultiplyFloat,
// MultiplyDouble, DivideToFloat and the ToStringFormat… display forms) written from how the callers
// use them.
using System;
using System.Globalization;
using System.Text;
using Num = System.Numerics.BigInteger;

namespace ScottGarland
{
	public struct BigInteger : IComparable<BigInteger>, IEquatable<BigInteger>
	{
		readonly Num value;

		BigInteger(Num value) { this.value = value; }
		public BigInteger(string digits) { value = Num.Parse(digits.Trim(), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture); }
		public BigInteger(long n) { value = n; }
		public BigInteger(ulong n) { value = n; }

		public bool IsZero { get { return value.IsZero; } }
		public bool IsNegative { get { return value.Sign < 0; } }

		public static implicit operator BigInteger(int n) { return new BigInteger((Num)n); }
		public static implicit operator BigInteger(uint n) { return new BigInteger((Num)n); }
		public static implicit operator BigInteger(long n) { return new BigInteger((Num)n); }
		public static implicit operator BigInteger(ulong n) { return new BigInteger((Num)n); }
		public static explicit operator int(BigInteger b) { return (int)b.value; }
		public static explicit operator long(BigInteger b) { return (long)b.value; }
		public static explicit operator ulong(BigInteger b) { return (ulong)b.value; }
		public static explicit operator float(BigInteger b) { return (float)b.value; }
		public static explicit operator double(BigInteger b) { return (double)b.value; }

		public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
		public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
		public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.value); }
		public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
		public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
		public static BigInteger operator %(BigInteger a, BigInteger b) { return new BigInteger(a.value % b.value); }
		public static BigInteger operator ++(BigInteger a) { return new BigInteger(a.value + 1); }
		public static BigInteger operator --(BigInteger a) { return new BigInteger(a.value - 1); }
		public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
		public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }
		public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
		public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
		public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
		public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }

		public int CompareTo(BigInteger other) { return value.CompareTo(other.value); }
		public bool Equals(BigInteger other) { return value == other.value; }
		public override bool Equals(object obj) { return obj is BigInteger b && Equals(b); }
		public override int GetHashCode() { return value.GetHashCode(); }

		/// <summary>Decimal digits, as stored in the database.</summary>
		public override string ToString() { return value.ToString(CultureInfo.InvariantCulture); }

		/// <summary>a × f, truncated toward zero; f is taken at its shortest decimal form (0.7f is 0.7).</summary>
		public static BigInteger MultiplyFloat(BigInteger a, float f) { return Multiply(a, f.ToString("R", CultureInfo.InvariantCulture)); }
		public static BigInteger MultiplyDouble(BigInteger a, double d) { return Multiply(a, d.ToString("R", CultureInfo.InvariantCulture)); }

		static BigInteger Multiply(BigInteger a, string factor)
		{
			string digits = decimal.Parse(factor, NumberStyles.Float, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
			int dot = digits.IndexOf('.');
			int scale = dot < 0 ? 0 : digits.Length - dot - 1;
			Num numerator = Num.Parse(digits.Replace(".", ""), NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture);
			return new BigInteger(a.value * numerator / Num.Pow(10, scale));
		}

		/// <summary>a / b as a float (for bars and ratios), exact enough for numbers of any size.</summary>
		public static float DivideToFloat(BigInteger a, BigInteger b)
		{
			long shift = Math.Max(0L, Math.Max(a.value.GetBitLength(), b.value.GetBitLength()) - 900);
			return (float)((double)(a.value >> (int)shift) / (double)(b.value >> (int)shift));
		}

		// Display units: K, M, B, T, then aa, ab … az, ba … for each further power of 1000.
		static string Unit(int n)
		{
			if (n < 5) return new[] { "", "K", "M", "B", "T" }[n];
			n -= 5;
			var sb = new StringBuilder();
			sb.Insert(0, (char)('a' + n % 26));
			n /= 26;
			sb.Insert(0, (char)('a' + n % 26));
			return sb.ToString();
		}

		static string Units(Num v, int digits)
		{
			Num abs = Num.Abs(v);
			if (abs < 1000) return v.ToString(CultureInfo.InvariantCulture);
			int n = (abs.ToString(CultureInfo.InvariantCulture).Length - 1) / 3;
			Num whole = abs / Num.Pow(1000, n);
			Num rest = abs / Num.Pow(1000, n - 1) % 1000;
			int dec = Math.Max(0, digits - whole.ToString().Length);
			string frac = (rest.ToString().PadLeft(3, '0')).Substring(0, dec).TrimEnd('0');
			return (v.Sign < 0 ? "-" : "") + whole + (frac.Length > 0 ? "." + frac : "") + Unit(n);
		}

		/// <summary>Short form: three significant digits and a unit, e.g. 12345 is "12.3K".</summary>
		public string ToStringFormat() { return Units(value, 3); }
		/// <summary>Long form: four significant digits and a unit, e.g. 12345 is "12.34K".</summary>
		public string ToStringFormatL() { return Units(value, 4); }
		/// <summary>Every digit, grouped by commas, e.g. "1,234,567".</summary>
		public string ToStringFormatComma() { return value.ToString("N0", CultureInfo.InvariantCulture); }
	}
}

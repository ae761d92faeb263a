/// <summary>
/// The game's big number: a decimal string constructor over System.Numerics.BigInteger, mixing with
/// int and long in arithmetic and comparisons.
/// </summary>
public struct BigInteger
{
	/// <summary>
	/// The wrapped System.Numerics value. Every operator unwraps both sides, computes and wraps the
	/// result, so totals have no fixed size limit and never overflow.
	/// </summary>
	readonly System.Numerics.BigInteger value;

	BigInteger(System.Numerics.BigInteger value) { this.value = value; }
	public BigInteger(string value) : this(value, 10) { }
	public BigInteger(string value, int radix)
	{
		// Parses with the invariant culture and accepts an optional sign and surrounding white
		// space: "-042" gives -42.
		this.value = System.Numerics.BigInteger.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// These conversions let game code write heartPoint += 5 or compare against 0 directly.
	/// </summary>
	public static implicit operator BigInteger(int v) { return new BigInteger(v); }
	public static implicit operator BigInteger(long v) { return new BigInteger(v); }

	public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.value + b.value); }
	public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.value - b.value); }
	public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.value * b.value); }
	/// <summary>
	/// Division truncates toward zero, so -7 / 2 is -3, and a zero divisor throws
	/// DivideByZeroException.
	/// </summary>
	public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.value / b.value); }
	public static bool operator <(BigInteger a, BigInteger b) { return a.value < b.value; }
	public static bool operator >(BigInteger a, BigInteger b) { return a.value > b.value; }
	public static bool operator <=(BigInteger a, BigInteger b) { return a.value <= b.value; }
	public static bool operator >=(BigInteger a, BigInteger b) { return a.value >= b.value; }
	public static bool operator ==(BigInteger a, BigInteger b) { return a.value == b.value; }
	public static bool operator !=(BigInteger a, BigInteger b) { return a.value != b.value; }

	public override bool Equals(object obj) { return obj is BigInteger b && b.value == value; }
	public override int GetHashCode() { return value.GetHashCode(); }
	/// <summary>
	/// Gives invariant-culture digits with no grouping, which the string constructor parses back to
	/// the same value.
	/// </summary>
	public override string ToString() { return value.ToString(System.Globalization.CultureInfo.InvariantCulture); }
}

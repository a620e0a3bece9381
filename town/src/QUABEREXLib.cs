using System;
using System.Collections.Generic;

/// <summary>
/// Array, number and angle helpers that the stores share.
/// </summary>
class QUABEREXLib
{
	/// a new array of length n holding a's first entries; a may be null
	public static T[] arrayresize<T>(T[] a, int n)
	{
		Array.Resize(ref a, n);
		return a;
	}

	/// as arrayresize, with the new slots set to v
	public static sbyte[] arrayresize(sbyte[] a, int n, sbyte v)
	{
		return arrayfill(a, arrayresize(a, n), v);
	}

	public static short[] arrayresize(short[] a, int n, short v)
	{
		return arrayfill(a, arrayresize(a, n), v);
	}

	static T[] arrayfill<T>(T[] a, T[] b, T v)
	{
		for (int i=null == a ? 0 : a.Length; i<b.Length; ++i)
			b[i] = v;
		return b;
	}

	/// a with v appended; a may be null
	public static T[] arrayadd<T>(T[] a, T v)
	{
		a = arrayresize(a, null == a ? 1 : a.Length + 1);
		a[a.Length - 1] = v;
		return a;
	}

	public static int abs(int v)
	{
		return Math.Abs(v);
	}

	/// -1, 0 or 1
	public static int getSign(int v)
	{
		return Math.Sign(v);
	}

	/// the smaller difference between two angles in degrees, 0 to 180
	public static int diffAngle360(int a, int b)
	{
		int d = ((a - b) % 360 + 360) % 360;
		return d > 180 ? 360 - d : d;
	}

	// Run-length pairs: the length of a run, then its value; the lengths add up to the array's.
	public static sbyte[] compressSB(sbyte[] a)
	{
		return compress(a, sbyte.MaxValue, n => (sbyte) n);
	}

	public static short[] compressSW(short[] a)
	{
		return compress(a, short.MaxValue, n => (short) n);
	}

	public static sbyte[] decompressSB(sbyte[] c)
	{
		return decompress(c, n => n);
	}

	public static short[] decompressSW(short[] c)
	{
		return decompress(c, n => n);
	}

	static T[] compress<T>(T[] a, int max, Converter<int, T> run)
	{
		List<T> c = new List<T>();
		for (int i=0, n; i<a.Length; i+=n) {
			for (n=1; i + n < a.Length && n < max && a[i + n].Equals(a[i]); ++n)
				;
			c.Add(run(n));
			c.Add(a[i]);
		}
		return c.ToArray();
	}

	static T[] decompress<T>(T[] c, Converter<T, int> run)
	{
		List<T> a = new List<T>();
		for (int i=0; i<c.Length; i+=2) {
			for (int n=run(c[i]); n>0; --n)
				a.Add(c[i + 1]);
		}
		return a.ToArray();
	}
}

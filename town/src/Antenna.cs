/// <summary>
/// Stores typed items at z, y, x positions in four parallel static arrays indexed by slot. A type
/// of -1 marks a free slot, which add reuses before growing the arrays by one. Lookups go through
/// searchIndex, which scans from the last slot down and skips free slots, so every position-based
/// method costs a linear scan. remove only clears the type and leaves the coordinates in place, and
/// move relocates only items whose type is 0.
/// </summary>
class Antenna
{
	public static sbyte[] m_t; // type
	public static short[] m_z;
	public static int[] m_y;
	public static int[] m_x;

	public static int add(int t, int z, int y, int x)
	{
		// Same position already registered
		int i = searchIndex(z, y, x);
		// A repeated position is refused with a negative code that carries the stored type: type 0
		// gives -1 and type 3 gives -4, so callers can tell it apart from a slot index.
		if (i != -1)
			return -1 - m_t[i];

		// Find the next space
		int n;
		for (n=0; n<size(); ++n) {
			if (isValid(n) == 0)
				break;
		}

		// Increase by one if there is no free space
		if(n == size())
			resize(n + 1);
		
		// Store item information
		m_t[n] = (sbyte) t;
		m_z[n] = (short) z;
		m_y[n] = y;
		m_x[n] = x;

		return n;
	}

	public static int getType(int z, int y, int x)
	{
		return getType(searchIndex(z, y, x));
	}

	public static int getType(int n)
	{
		return isValid(n) != 0 ? m_t[n] : -1;
	}

	// Check if the item is elevated
	public static byte isElevated(int n)
	{
		return (byte) (m_z[n] != 0 ? 1 : 0);
	}

	/// 有効か？
	public static byte isValid(int n)
	{
		if (n < 0 || n >= size())
			return 0;
		// 使われていないなら
		if (m_t[n] == -1)
			return 0;
		else
			return 1;
	}

	public static int move(int fz, int fy, int fx, int tz, int ty, int tx)
	{
		int fi = searchIndex(fz, fy, fx);
		if (fi < 0)
			return -1;
		// Only type-0 items may move. If the target position is taken, the source is dropped, the
		// target is dropped too when it is also type 0, and -3 reports the clash.
		if (m_t[fi] != 0)
			return -2;
		int ti = searchIndex(tz, ty, tx);
		if (ti >= 0) {
			remove(fi);
			if(m_t[ti] == 0)
				remove(ti);
			return -3;
		}
		// 移動
		m_z[fi] = (short) tz;
		m_y[fi] = ty;
		m_x[fi] = tx;
		return fi;
	}

	// Delete data
	public static byte remove(int z, int y, int x)
	{
		return remove(searchIndex(z, y, x));
	}
	public static byte remove(int[] zyx)
	{
		return remove(searchIndex(zyx));
	}
	public static byte remove(int n)
	{
		if(n < 0 || n >= size())
			return 0;
		m_t[n] = -1;
		return 1;
	}


	public static void resize(int n)
	{ // n: size to resize
		m_t = QUABEREXLib.arrayresize(m_t, n, -1);
		m_z = QUABEREXLib.arrayresize(m_z, n);
		m_y = QUABEREXLib.arrayresize(m_y, n);
		m_x = QUABEREXLib.arrayresize(m_x, n);
	}

	/// z, y, xを探して返す
	public static int searchIndex(int z, int y, int x)
	{
		for(int n=size()-1; n>=0; --n) {
			if (isValid(n) != 0
					&& m_z[n] == z
					&& m_y[n] == y
					&& m_x[n] == x)
				return n;
		}
		return -1;
	}
	public static int searchIndex(int[] zyx)
	{
		return searchIndex(zyx[0], zyx[1], zyx[2]);
	}

	// タイプ変更
	public static byte setType(int n, int t)
	{
		if (isValid(n) == 0)
			return 0;
		m_t[n] = (sbyte) t;
		return 1;
	}

	public static int size()
	{
		return m_t == null ? 0 : m_t.Length;
	}
}

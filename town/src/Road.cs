/// <summary>
/// Tracks movers on roads in parallel arrays: source building, map position and a per-step
/// velocity. A slot is free when its source is negative; add reuses the first free slot or grows by
/// one, and advance moves a mover one velocity step.
/// </summary>
class Road
{
        public static short[] m_sb;		// Source Building
	public static short[] m_my, m_mx;	// Road Position
	public static sbyte[] m_vy, m_vx;	// Road velocity

	public static int add(int sb, int my, int mx, int vy, int vx)
	{
		int n;
		
		for(n = 0; n < size(); n = n + 1) {
			if(isValid(n) == 0)
				break;
		}
		if(n == size())
			resize(n + 1);
		m_sb[n] = (short)sb;
		m_my[n] = (short)my;
		m_mx[n] = (short)mx;
		m_vy[n] = (sbyte)vy;
		m_vx[n] = (sbyte)vx;
		return n;
	}

	public static void advance(int n)
	{
		m_my[n] = (short)(m_my[n] + m_vy[n]);
		m_mx[n] = (short)(m_mx[n] + m_vx[n]);
	}

	public static void erase(int my, int mx)
	{
		// Frees every slot at that position, free or not, so several movers on one cell all go.
		for(int n = 0; n < size(); n = n + 1) {
			if(my == m_my[n] && mx == m_mx[n])
				erase(n);
		}
	}

	public static void erase(int n)
	{
		m_sb[n] = -1;
	}

	public static byte isValid(int i)
	{
		if(size() <= i || m_sb[i] < 0)
			return 0;
		return 1;
	}

public static void remove(int n)
{
	m_sb[n] = -1;
}

	public static void removeStBuild(int sb)
	{
		// Frees every mover whose source building is sb; passing -1 matches only slots that are
		// already free.
		for(int n = 0; n < size(); n = n + 1) {
			if(m_sb[n] == sb)
				m_sb[n] = -1;
		}
	}

	public static void resize(int i)
	{
		m_sb = QUABEREXLib.arrayresize(m_sb, i, -1);
		m_my = QUABEREXLib.arrayresize(m_my, i);
		m_mx = QUABEREXLib.arrayresize(m_mx, i);
		m_vy = QUABEREXLib.arrayresize(m_vy, i);
		m_vx = QUABEREXLib.arrayresize(m_vx, i);
	}

public static int size()
{
	return m_sb.Length;
}
}

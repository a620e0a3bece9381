/// <summary>
/// Stores routes as five shorts per slot: from y and x, to y and x, and a scheduled speed, where
/// 32767 in the speed field marks a free slot. add returns an identical existing route or fills the
/// first free slot, and gives -1 once that slot index reaches m_max. init must run first, and
/// getRYX gives a position in hundredths of a cell as start plus travel.
/// </summary>
class Route
{
	public static int m_max;

	public static int m_timesc;

	// 2byte - 2byte
        //  0  :  1 : from
	// y  : x  : SY
	//  2 :  3 : to
	// ToY : ToX : SY,TYX
	//  4     : Scheduled SP
	// 5 * n + (0, 1, 2, 3, 4)
	public static short[] m_sw;

	public static int add(int fgy, int fgx, int tgy, int tgx)
	{
		int n;

		for(n = 0; n < size(); n = n + 1) {
			if(isValid(n) != 0 && fgy == m_sw[n * 5] && fgx == m_sw[n * 5 + 1] && tgy == m_sw[n * 5 + 2] && tgx == m_sw[n * 5 + 3])
				return n;
		}
		for(n = 0; n < size(); n = n + 1) {
			if(isValid(n) == 0)
				break;
		}
		if(n >= m_max)
			return -1;
		// resize counts slots and multiplies by five; writing the speed field below makes the new
		// slot valid.
		if(n == size())
			resize(n + 1);
		int yx = n * 5;
		m_sw[yx] = (short)fgy;
		m_sw[yx + 1] = (short)fgx;
		m_sw[yx + 2] = (short)tgy;
		m_sw[yx + 3] = (short)tgx;
		// Speed is Manhattan distance * 320000 / m_timesc: from (0,0) to (3,4) with m_timesc 1000
		// gives 7 * 320000 / 1000 = 2240. m_timesc must be nonzero.
		m_sw[yx + 4] = (short)((QUABEREXLib.abs(fgy - tgy) + QUABEREXLib.abs(fgx - tgx)) * 320000 /	m_timesc);
		return n;
	}

	public static int getAddress(int n)
	{
		if(isValid(n) == 0)
			return -1;
		return n * 5;
	}

	public static int[] getRYX(int n, int ms)
	{
		// Only bounds are checked here, so a freed slot still yields a position.
		if(n < 0 || size() <= n)
			return null;
		int[] ra = new int[2];
		ra[0] = m_sw[n * 5] * 100 + getVY(n, ms);
		ra[1] = m_sw[n * 5 + 1] * 100 + getVX(n, ms);
		return ra;
	}

	public static int getFY(int n)
	{
		if(isValid(n) != 0)
			return m_sw[n * 5];
		return -1;
	}

	public static int getFX(int n)
	{
		if(isValid(n) != 0)
			return m_sw[n * 5 + 1];
		return -1;
	}

	public static int getVY(int n, int ms)
	{
		// Travel grows with ms in the sign of the route's y direction: sign +1, ms 320 and
		// m_timesc 10000 give 320 * 10 / 32 / 100 = 1. m_timesc / 1000 truncates first, so any
		// m_timesc below 1000 gives 0.
		return getVYS(n) * ms * (m_timesc / 1000) / 32 / 100;
	}

	public static int getVY(int n)
	{
		if(isValid(n) != 0) {
			return m_sw[n * 5 + 2] - m_sw[n * 5];
		}
		return -1;
	}

	public static int getVYS(int n)
	{
		return QUABEREXLib.getSign(getVY(n));
	}

	public static int getVX(int n, int ms)
	{
		return getVXS(n) * ms * (m_timesc / 1000) / 32 / 100;
	}

	public static int getVX(int n)
	{
		if(isValid(n) != 0) {
			return m_sw[n * 5 + 3] - m_sw[n * 5 + 1];
		}
		return -1;
	}

	public static int getVXS(int n)
	{
		return QUABEREXLib.getSign(getVX(n));
	}

	public static int getType(int n, int i) 
	{
		int my,mx;

		if(isValid(n) == 0)
			return -1;
		// i picks the endpoint: 0 reads the from pair, 1 reads the to pair.
		int yx = n * 5 + i * 2;
		my = m_sw[yx];
		mx = m_sw[yx + 1];
		return Map.getTyp(my, mx);
	}

	public static int getTYXAddress(int n)
	{
		// Gives the offset of the to-y field in m_sw without any validity check.
		return n * 5 + 2;
	}

	public static void init(int n)
	{
		m_sw = new short[n * 5];
		// Every slot starts free.
		for(int i = 0; i < n; i = i + 1)
			remove(i);
	}

	public static byte isValid(int n)
	{
		if(n < 0 || n >= size())
			return 0;
		if(m_sw[n * 5 + 4] != 32767)
			return 1;
		return 0;
	}

	public static void remove(int n)
	{
		m_sw[n * 5 + 4] = 32767;
	}

	public static void resize(int n)
	{
		m_sw = QUABEREXLib.arrayresize(m_sw, n * 5);
	}

	public static int getScheduledSpeed(int n)
	{
		if(isValid(n) != 0)
			return m_sw[n * 5 + 4];
		return -1;
	}

	public static int size()
	{
		return m_sw.Length / 5;
	}
}

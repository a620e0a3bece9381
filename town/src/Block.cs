/// <summary>
/// Keeps per-block state for a grid of blocks in parallel static arrays indexed by n = by *
/// Sub.m_iBX + bx. Each block has five shorts in m_sw (land value, then H-in, H-out, O-in and O-out
/// counters), HP and OP counts, and for each of H and O an 8-entry ring of destination indices with
/// its cursor in m_sb. The res*Rest methods report capacity left as 16 per HP or OP point minus the
/// matching counter, and restore decays every counter toward a floor. init must run before any
/// other call, since size() reads m_iHP.Length.
/// </summary>
class Block
{
	// destination index: H at 2 * n, O at 2 * n + 1
	public static sbyte[] m_sb;

	//  0                           : LandValue
	//  1                           : HStock-In
	//  2                           : HStock-Out
	//  3                           : OStock-In
	//  4                           : OStock-Out
	// 5 * n + ((0) + (1, 2, 3, 4)) : 2byte        array
	public static short[] m_sw;

	// H Destination 8[8 * n + (0, 1, 2..(sb = 0))], 2byte *n
	public static short[] m_swaDH;

	// O Destination 8[8 * n + (0, 1, 2..(sb = 0))], 2byte *n
	public static short[] m_swaDO;

	public static int[] m_iHP;
	public static int[] m_iOP;

	/// <summary>
	/// Allocates every array for n blocks and marks all destination slots empty (-1) with both ring
	/// cursors at 0; counters, land values, HP and OP start at zero.
	/// </summary>
	public static void init(int n)
	{
		int i;
		
		m_sb = new sbyte[n * 2];
		m_sw = new short[n * 5];
		m_swaDH = new short[n * 8];
		m_swaDO = new short[n * 8];
		m_iHP = new int[n];
		m_iOP = new int[n];
		for(i = 0; i < n; i = i + 1) {
			int n2;
			
			for(n2 = 0; n2 < 8; n2 = n2 + 1){
				m_swaDH[i * 8 + n2] = -1;
				m_swaDO[i * 8 + n2] = -1;
			}
			m_sb[i * 2] = 0;
			m_sb[i * 2 + 1] = 0;
		}
	}

	public static void addHIn(int by, int bx, int v)
	{
		// The (by, bx) overloads flatten to a row-major index: with Sub.m_iBX = 10, by = 2 and bx
		// = 3 give n = 23.
		addHIn(by * Sub.m_iBX + bx, v);
	}

	public static void addHIn(int n, int v)
	{
		// The sum is cast to short, so a counter wraps past 32767 instead of saturating.
		m_sw[n * 5 + 1] = (short)(m_sw[n * 5 + 1] + v);
	}

	public static void addHOut(int by, int bx, int v)
	{
		addHOut(by * Sub.m_iBX + bx, v);
	}

	public static void addHOut(int n, int v)
	{
		m_sw[n * 5 + 2] = (short)(m_sw[n * 5 + 2] + v);
	}

	public static void addOIn(int by, int bx, int v)
	{
		addOIn(by * Sub.m_iBX + bx, v);
	}

	public static void addOIn(int n, int v)
	{
		m_sw[n * 5 + 3] = (short)(m_sw[n * 5 + 3] + v);
	}

	public static void addOOut(int by, int bx, int v)
	{
		addOOut(by * Sub.m_iBX + bx, v);
	}

	public static void addOOut(int n, int v)
	{
		m_sw[n * 5 + 4] = (short)(m_sw[n * 5 + 4] + v);
	}

	public static void addHP(int by, int bx, int v)
	{
		addHP(by * Sub.m_iBX + bx, v);
	}

	public static void addHP(int n, int v)
	{
		m_iHP[n] = m_iHP[n] + v;
	}

	public static void addOP(int by, int bx, int v)
	{
		addOP(by * Sub.m_iBX + bx, v);
	}

	public static void addOP(int n, int v)
	{
		m_iOP[n] = m_iOP[n] + v;
	}

	public static void eraseDestination(int di)
	{
		// Clears every slot in both rings that holds di, so getDestination later yields -1 for
		// those slots.
		for(int n = size() * 8 - 1; n >= 0; n = n - 1) {
			if(m_swaDH[n] == di)
				m_swaDH[n] = -1;
			if(m_swaDO[n] == di)
				m_swaDO[n] = -1;
		}
	}

	public static int getDestinationIdxH(int n)
	{
		return m_sb[n * 2];
	}

	public static int getDestinationIdxO(int n)
	{
		return m_sb[n * 2 + 1];
	}

	public static int getDestinationH(int n)
	{
		// The cursor advances before the read and is masked with & 7, so it cycles 0..7 (7 + 1
		// becomes 0); a -1 result means the slot is empty.
		m_sb[n * 2] = (sbyte)((m_sb[n * 2] + 1) & 7);
		return m_swaDH[n * 8 + m_sb[n * 2]];
	}

	public static int getDestinationO(int n)
	{
		m_sb[n * 2 + 1] = (sbyte)((m_sb[n * 2 + 1] + 1) & 7);
		return m_swaDO[n * 8 + m_sb[n * 2 + 1]];
	}

	public static int getDestination(int n, int t)
	{
		if(t == 0)
			return getDestinationH(n);
		return getDestinationO(n);
	}

	public static int getLandValue(int n)
	{
		return m_sw[n * 5];
	}

	public static int getHIn(int by, int bx)
	{
		return getHIn(by * Sub.m_iBX + bx);
	}

	public static int getHIn(int n)
	{
		return m_sw[n * 5 + 1];
	}

	public static int getHOut(int n)
	{
		return m_sw[n * 5 + 2];
	}

	public static int getOIn(int by, int bx)
	{
		return getOIn(by * Sub.m_iBX + bx);
	}

	public static int getOIn(int n)
	{
		return m_sw[n * 5 + 3];
	}

	public static int getOOut(int n)
	{
		return m_sw[n * 5 + 4];
	}

	public static int getHP(int by, int bx)
	{
		return m_iHP[by * Sub.m_iBX + bx];
	}

	public static int getOP(int by, int bx)
	{
		return m_iOP[by * Sub.m_iBX + bx];
	}

	public static byte isHouse(int n)
	{
		// Ties count as a house: HP 3 and OP 3 return 1.
		if(m_iHP[n] >= m_iOP[n])
			return 1;
		return 0;
	}

	public static int resHInRest(int by, int bx)
	{
		return resHInRest(by * Sub.m_iBX + bx);
	}

	public static int resHInRest(int n)
	{
		// Capacity left is 16 per HP point minus the counter: HP 3 and H-in 20 give 48 - 20 = 28;
		// the result goes negative once the counter exceeds capacity.
		return m_iHP[n] * 16 - getHIn(n);
	}

	public static int resHOutRest(int by, int bx)
	{
		return resHOutRest(by * Sub.m_iBX + bx);
	}

	public static int resHOutRest(int n)
	{
		return m_iHP[n] * 16 - getHOut(n);
	}

	public static int resOInRest(int by, int bx)
	{
		return resOInRest(by * Sub.m_iBX + bx);
	}

	public static int resOInRest(int n)
	{
		return m_iOP[n] * 16 - getOIn(n);
	}

	public static int resOOutRest(int by, int bx)
	{
		return resOOutRest(by * Sub.m_iBX + bx);
	}

	public static int resOOutRest(int n)
	{
		return m_iOP[n] * 16 - getOOut(n);
	}

	/// <summary>
	/// Decays all four counters of every block by one step.
	/// </summary>
	public static void restore()
	{
		for(int n = 0; n < size(); n = n + 1) {
			restoreHIn(n);
			restoreOIn(n);
			restoreHOut(n);
			restoreOOut(n);
		}
	}

	public static void restoreHIn(int n)
	{
		// Subtracts 1 plus one thirty-second of the counter and of HP, with each division
		// truncated: H-in 64 and HP 32 give 64 - (1 + 2 + 1) = 60.
		addHIn(n, -1 - getHIn(n) / 32 - m_iHP[n] / 32);
		if(getHIn(n) < -1) {
			setHIn(n, -1);
		}
	}

	public static void restoreOIn(int n)
	{
		addOIn(n, -1 - getOIn (n) / 32 - m_iOP[n] / 32);
		if(getOIn (n) < -1) {
			setOIn(n, -1);
		}
	}

	public static void restoreHOut(int n)
	{
		addHOut (n, -1 - getHOut (n) / 32 - m_iHP[n] / 32);
		// Out counters floor at 0, while the In counters above floor at -1.
		if(getHOut (n) < 0) {
			setHOut(n, 0);
		}
	}

	public static void restoreOOut(int n)
	{
		addOOut(n, -1 - getOOut(n) / 32 - m_iOP[n] / 32);
		if(getOOut(n) < 0) {
			setOOut(n, 0);
		}
	}

	public static void orLandValue(int n, int v)
	{
		// Sets bits in the land value without clearing any that are already set.
		m_sw[n * 5] = (short)(m_sw[n * 5] | (short)v);
	}

	public static void setDestinationH (int n, int d)
	{
		// Writes at the current cursor without advancing it, so it overwrites the slot that the
		// last getDestinationH returned.
		m_swaDH[n * 8 + m_sb[n * 2]] = (short)d;
	}

	public static void setDestinationO (int n, int d)
	{
		m_swaDO[n * 8 + m_sb[n * 2 + 1]] = (short)d;
	}

	public static void setLandValue(int n, int v)
	{
		m_sw[n * 5] = (short)v;
	}

	public static void setHIn(int n, int v)
	{
		m_sw[n * 5 + 1] = (short)v;
	}

	public static void setHOut(int n, int v)
	{
		m_sw[n * 5 + 2] = (short)v;
	}

	public static void setOIn(int n, int v)
	{
		m_sw[n * 5 + 3] = (short)v;
	}

	public static void setOOut(int n, int v)
	{
		m_sw[n * 5 + 4] = (short)v;
	}

	public static int size()
	{
		// Block count comes from m_iHP, so every array must have been sized by init for the same
		// n.
		return m_iHP.Length;
	}
}

/// <summary>
/// Stores transfers as a type per slot (negative means free), four endpoint shorts in m_swaP, and
/// up to eight Route indices in m_swaR, which end at the first negative entry. add returns a
/// matching transfer or fills the first free slot below m_max. Deleting a transfer releases those
/// of its routes that no valid transfer still references, and the route accessors pass the stored
/// Route index on to Route.
/// </summary>
class Transfer
{
	public static int m_max;

	// transfer types.
	public static sbyte[] m_typ;

	// 4byte *n
	//  0     : 1 : 2     : 3     
	// FY    : FX: SY,TY1: SY,TYX
	public static short[] m_swaP;

	// 8byte *n. route for transfer each.
	public static short[] m_swaR;

	//  0 : 1 : 2 : 3 : 4 : 5 : 6 : 7
	// r0 : r1: r2: r3: r4: r5: r6: r7
	public static int add(int typ, int fgy, int fgx, int tgy, int tgx, int[] ra)
	{
		int n, m, yx, yx2;

		for(n = 0; n < size(); n = n + 1) {
			if(isValid(n) != 0 && typ == m_typ[n]) {
				yx = n * 4;
				yx2 = n * 8;
				if(fgy == m_swaP[yx] && fgx == m_swaP[yx + 1] && tgy == m_swaP[yx + 2] && tgx == m_swaP[yx + 3]) {
					// Only the first ra.Length stored entries are compared, so a stored list
					// [5,6,7] matches ra [5,6] and that slot is returned.
					for(m = 0; m < ra.Length; m = m + 1) {
						if(ra[m] != m_swaR[yx2 + m])
							break;
					}
					if(m == ra.Length)
						return n;
				}
			}
		}
		for(n = 0; n < size(); n = n + 1) {
			if(isValid(n) == 0)
				break;
		}
		if(n >= m_max)
			return -1;
		if(n == size())
			resize(n + 1);
		yx = n * 4;
		yx2 = n * 8;
		m_typ[n] = (sbyte)typ;
		m_swaP[yx] = (short)fgy;
		m_swaP[yx + 1] = (short)fgx;
		m_swaP[yx + 2] = (short)tgy;
		m_swaP[yx + 3] = (short)tgx;
		// Clearing all eight entries first leaves -1 after the last given route, which marks where
		// the list ends.
		for(m = 0; m < 8; m = m + 1) {
			m_swaR[yx2 + m] = -1;
		}
		for(m = 0; m < ra.Length; m = m + 1) {
			m_swaR[yx2 + m] = (short)ra[m];
		}
		return n;
	}

	public static int add(int typ, int fgy, int fgx, int tgy, int tgx, int st0, int st1)
	{
		int[] ra = new int[2];
		ra[0] = st0;
		ra[1] = st1;
		return add(typ, fgy, fgx, tgy, tgx, ra);
	}

	public static int countRoute(int n)
	{
		int yx2, m;

		yx2 = n * 8;
		for(m = 0; m < 8; m = m + 1) {
			// Counts the leading non-negative entries: [4,9,-1,...] gives 2.
			if(m_swaR[yx2 + m] < 0 )
				return m;
		}
		return 8;
	}

	public static void del(int n)
	{
		int i;
		int[] ri = new int[8];
		
		// The indices are copied before remove because remove cannot free them: while remove runs,
		// this transfer is still valid and still references its own routes.
		for(i = 0; i < 8; i = i + 1)
			ri[i] = getRI(n, i);
		remove(n);
		// Stops at the first empty entry. After remove, only other transfers can still hold a
		// reference, so routes no longer used are freed here.
		for(i = 0; i < 8 && ri[i] >= 0; i = i + 1) {
			if(isUseRoute(ri[i]) == 0)
				Route.remove(ri[i]);
		}
	}

	public static byte isUseRoute(int rn)
	{
		for(int n = 0; n < size(); n = n + 1) {
			if(isValid(n) == 0)
				continue;
			for(int m = 0; m < 8; m = m + 1) {
				if(getRI(n, m) == rn)
					return 1;
			}
		}
		return 0;
	}

	public static int[] getRYX(int n, int tri, int ms)
	{
		return Route.getRYX(m_swaR[n * 8 + tri], ms);
	}

	public static int[] getRYXStart(int n)
	{
		return Route.getRYX(getRI(n, 0), 0);
	}

	public static int[] getRYXEnd(int n) 
	{
		return Route.getRYX(getRIEnd(n), 0);
	}

	public static int getRI(int n, int tri)
	{
		if(isValid(n) == 0 || tri < 0 || tri >= 8)
			return -1;
		return m_swaR[n * 8 + tri];
	}

	public static int getRIEnd(int n)
	{
		// Scans from the back and returns the last non-negative entry, which is the final route of
		// the transfer.
		for(int m = 7; m >= 0; m = m - 1) {
			int rn = getRI(n, m);
			if(rn >= 0)
				return rn;
		}
		return -1;
	}

	public static int getRouteTYXAddress(int n, int tri)
	{
		return Route.getTYXAddress(getRI(n, tri));
	}

	public static int getScheduledSpeedRoute(int n, int tri)
	{
		return Route.getScheduledSpeed(getRI(n, tri));
	}

	public static int getTypeStart(int n)
	{
		return Route.getType(getRI(n, 0), 0);
	}

	public static int getTypeEnd(int n)
	{
		return Route.getType(getRIEnd(n), 1);
	}

	public static byte isTrain(int n)
	{
		if(isValid(n) != 0) {
			// A transfer counts as a train when its first route index is at least 0x4000.
			if(m_swaR[n * 8] >= 0x00004000)
				return 1;
		}
		return 0;
	}

	public static byte isEndRoute(int n, int tri)
	{
		if(getRI(n, tri) < 0)
			return 1;
		return 0;
	}

	public static byte isValid(int n)
	{
		if(n < 0 || n >= size())
			return 0;
		if(m_typ[n] >= 0)
			return 1;
		return 0;
	}

	public static byte isWalk(int n)
	{
		if(isValid(n) == 0)
			return 0;
		// Types 0 and 1 count as walking.
		if(m_typ[n] < 2)
			return 1;
		return 0;
	}
	
	public static void remove(int n)
	{
		// Route remove
		for(int n2 = 0; n2 < 8; n2 = n2 + 1) {
			// m_typ[n] is still valid at this point, so each call finds this transfer's own
			// reference and returns 0 without freeing the route; del frees the routes after this
			// returns.
			removeRoute(m_swaR[n * 8 + n2]);
		}
		m_typ[n] = -1;
	}

	public static byte removeRoute(int[] ra)
	{
		int n;
		byte v = 1;

		for(n = 0; n < ra.Length; n = n + 1) {
			// The results are ANDed, so 1 comes back only if every route was freed, and an empty
			// array gives 1.
			v = (byte)(v & removeRoute(ra[n]));
		}
		return v;
	}

	public static byte removeRoute(int rn)
	{
		if(rn < 0)
			return 0;
		for(int n = 0; n < size(); n = n + 1) {
			if(isValid(n) == 0)
				continue;
			for(int n2 = 0; n2 < 8; n2 = n2 + 1) {
				int n3 = n * 8 + n2;
				// Scanning a transfer stops at its first empty entry, whereas isUseRoute checks
				// all eight.
				if(m_swaR[n3] < 0)
					break;
				if(m_swaR[n3] == rn)
					return 0;
			}
		}
		Route.remove(rn);
		return 1;
	}

	public static void resize(int i)
	{
		m_typ = QUABEREXLib.arrayresize(m_typ, i);
		m_swaP = QUABEREXLib.arrayresize(m_swaP, i * 4);
		m_swaR = QUABEREXLib.arrayresize(m_swaR, i * 8);
	}

	public static int size()
	{
		return m_typ.Length;
	}

}

class Map
{
	/// <summary>
	/// Cell grid is m_my by m_mx; corner heights use a grid one larger in each direction (m_gy by
	/// m_gx).
	/// </summary>
	public static int m_my;   // height of my-array
	public static int m_mx;   // width of mx-array
	public static int m_gy;
	public static int m_gx;

	public static sbyte[] m_aTyp;	// type
	public static sbyte[] m_aTyC;	// compressed type
	public static short[] m_aPrm;	// parameter
	public static short[] m_aSLv;	// elevation level
	public static short[] m_aSLC;	// compressed z level

	/// <summary>
	/// Types hold one value per cell, parameters two per cell, heights one per corner; for 3 by 4
	/// cells that is 12, 24 and 20 entries.
	/// </summary>
	public static void init(int my, int mx)
	{
		m_my = my;
		m_mx = mx;
		m_gy = my + 1;
		m_gx = mx + 1;
		m_aTyp = QUABEREXLib.arrayresize(m_aTyp, my * mx);
		m_aPrm = QUABEREXLib.arrayresize(m_aPrm, my * mx * 2);
		m_aSLv = QUABEREXLib.arrayresize(m_aSLv, (my + 1) * (mx + 1));

		// Compressed copies start empty and are only filled by compress.
		m_aTyC = new sbyte[0];
		m_aSLC = new short[0];

		for (int i=(my+1)*(mx+1)-1; i>=0; --i)
			m_aSLv[i] = 0;
	}

	/// <summary>
	/// Parameters are not part of the compressed pair, so only types and heights survive a
	/// compress/decompress round trip.
	/// </summary>
	public static void compress()
	{
		m_aTyC = QUABEREXLib.compressSB(m_aTyp);
		m_aSLC = QUABEREXLib.compressSW(m_aSLv);
	}

	public static void decompress()
	{
		m_aTyp = QUABEREXLib.decompressSB(m_aTyC);
		m_aSLv = QUABEREXLib.decompressSW(m_aSLC);
	}

	public static int[] getCrossingShortest(int my, int mx)
	{
		int[] a = new int[2];

		a[0] = getPrm(my, mx, 0);
		a[1] = getPrm(my, mx, 1);

		return a;
	}

	// get road direction; use road-type
	public static int getRoadD(int my, int mx)
	{
		int d;
		int t = getTyp(my, mx);
		if (t == 12) // 横
			d = 0;
		else if (t == 13 || t == 16)
			d = 45;
		else if (t == 17) // 縦
			d = 90;
		else
			d = 135;
		return d;
	}

	// get road direction
	public static int getRoadD4(int my, int mx, int st)
	{
		// Road types from 7 carry a four-bit direction mask after subtracting 7; bit d4 set means
		// a road leaves in direction d4.
		int t = getTyp(my, mx) - 7;
		for(int d4=st; d4<4; ++d4) {
			if((t&(1<<d4)) != 0)
				return d4;
		}
		return -1;
	}

	// get result of move in the specified direction
	public static int[] getRoadNext(int d4)
	{
		// Results are positions inside a cell in hundredths: 0 and 100 are edges, 36 and 64
		// roughly a third in from them.
		int[] a = new int[2];
		if (d4 == 0) {
			// <-
			a[0] = 64; // 2/3
			a[1] = 100; // 1
		} else if (d4 == 1) {
				// DOWN
				a[0] = 100; // 1
				a[1] = 36; // 1/3
		} else if (d4 == 2) {
			// ->
			a[0] = 36; // 1/3
			a[1] = 0;
		} else {
			a[0] = 0;
			a[1] = 64; // 2/3
		}

		return a;
	}

	// get result of move in the specified direction
	public static int[] getRoadNext(int vy, int vx)
	{
		int[] a;
		if (vy == 0 && vx == 1) {
			a = getRoadNext(0);
		} else if (vy == 1 && vx == 0) {
			a = getRoadNext(1);
		} else if (vy == 0 && vx == -1) {
			a = getRoadNext(2);
		} else {
			// Any vector other than the three listed falls back to direction 3.
			a = getRoadNext(3);
		}
		return a;
	}

	public static int getRoadNextD360(int my, int mx, int d)
	{
		int dc = getRoadD(my, mx);
		// diffAngle360 divided by 91 is 0 for differences up to 90 degrees and 1 above, so the
		// result is the road angle or that angle plus 180.
		return dc + QUABEREXLib.diffAngle360(d, dc) / 91 * 180;
	}

	// get next direction
	public static int getRoadNextD4(int my, int mx, int d4)
	{
		// search forward direction
		int d4c = searchRoadNei4(my, mx, 0);
		// Skips the direction leading back the way we came, taking the next road neighbour
		// instead.
		if (d4c == ((d4+2) & 3)) // avoid same as backward
			d4c = searchRoadNei4(my, mx, d4c + 1);
		return d4c;
	}


	// get direction to connect
	public static int getRoadConnectD4(int my, int mx, int ci)
	{
		int d4;
		int t = getTyp(my, mx);
		if (getPrm(my, mx, 0) == ci) {
			if(t == 12 || t == 16)
				d4 = 0;
			else if(t == 19)
				d4 = 2;
			else
				d4 = 1;
		} else {
			if (t == 10) // left road
				d4 = 0;
			else if (t == 13 || t == 12) // up road
				d4 = 2;
			else
				d4 = 3;
		}
		return d4;
	}

	// relative amount of move by direction
	public static int[] getRoadRTYX(int my, int mx, int ty, int tx)
	{
		int[] r = getRoadNext(ty-my, tx-mx);
		r[0] += my * 100;
		r[1] += mx * 100;
		return r;
	}

	// relative amount of move by direction ID
	public static int[] getRoadRTYX(int my, int mx, int d4)
	{
		int[] r = getRoadNext(d4);
		r[0] += my * 100;
		r[1] += mx * 100;
		return r;
	}

	// get relative amount of move by next direction ID
	public static int[] getRoadNextRYX(int my, int mx, int d4)
	{
		int d4c = getRoadD4(my, mx, 0);
		if (d4c == ((d4+2) & 3))
			d4c = getRoadD4(my, mx, d4c + 1);
		return getRoadRTYX(my, mx, d4c);
	}

	// get cell type
	public static int getTyp(int my, int mx)
	{
		// Only the upper bounds are checked; negative coordinates still index the array.
		return my >= m_my || mx >= m_mx ? -1 : m_aTyp[my * m_mx + mx];
	}

	// get cell parameter
	public static int getPrm(int my, int mx, int i)
	{
		return m_aPrm[(my * m_mx + mx) * 2 + i];
	}

	// get node altitude
	public static int getSLv(int gy, int gx)
	{
		return m_aSLv[gy * m_gx + gx];
	}

	// data size : get height of pixels
	public static int getRYMax()
	{
		return m_my * 100;
	}

	// data size : get width of pixels
	public static int getRXMax()
	{
		return m_mx * 100;
	}

	// get node altitude
	public static int getZ(int gy, int gx)
	{
		// Same indexing as getSLv, with the corner row width written as m_mx + 1.
		return m_aSLv[gy * (m_mx + 1) + gx];
	}

	// obtain height (vertical separation)
	public static float getZ_RY(int y, int gx)
	{
		// Exact multiples of 100 land on a corner row, so no interpolation is needed.
		if(0 == y % 100)
			return getZ(y / 100, gx);

		int gy = y / 100;
		int z0 = getZ(gy, gx);
		int z1 = getZ(gy+1, gx);
		int j1 = y - gy * 100;
		float f = z1 - z0;
		// Linear blend between the two corners; y = 250 with corners 10 and 30 gives 10 + 20 * 50
		// / 100 = 20.
		return (float)((double)f * j1 / 100 + z0);
	}

	// obtain height (horizontal separation)
	public static float getZ_RX(int gy, int x)
	{
		if(0 == x % 100)
			return getZ(gy, x/100);

		int gx = x / 100;
		int z0 = getZ(gy, gx);
		int z2 = getZ(gy, gx+1);
		int j2 = x - gx * 100;
		float f = z2 - z0;
		return (float)((double)f * j2/100 + z0);
	}

	// obtain height
	public static float getZ_RYX(int y, int x)
	{
		int gy = y / 100;
		int gx = x / 100;
		float z0 = getZ(gy, gx);
		float z1 = getZ_RY(y, gx);
		float z2 = getZ_RX(gy, x);
		// Adds both slopes from z0; for corners z0 = 0, z1 = 10, z2 = 20 at the half points this
		// gives 5 + 10 = 15.
		return (float) (z0
				+ ((double)z1 - (double)z0)
				+ ((double)z2 - (double)z0));
	}

	// get map altitude
	public static int getAZ(int my, int mx)
	{
		// Cell height is the integer average of its four corners, rounded toward zero.
		return (m_aSLv[my * (m_mx + 1) + mx] +
			m_aSLv[my * (m_mx + 1) + mx + 1] +
			m_aSLv[(my + 1) * (m_mx + 1) + mx] +
			m_aSLv[(my + 1) * (m_mx + 1) + mx + 1]) / 4;
	}

	// get cross inclination
	public static float getZAngle(int my, int mx, float vy, float vx)
	{
		int z0 = getZ(my, mx);
		int z2 = getZ(my, mx + 1);
		int z1 = getZ(my + 1, mx);
		int z3 = getZ(my + 1, mx + 1);
		// i1 is the rise from top edge to bottom edge and i2 from left edge to right edge, each
		// summed over two corners.
		int i1 = z1 + z3 - (z0 + z2);
		int i2 = z2 + z3 - (z0 + z1);
		return (float) ((double)i1 * vy + (double)i2 * vx);
	}

	// check if cell is a residence
	public static byte isHouse(int my, int mx)
	{
		return isHouse(getTyp(my, mx));
	}

	// check if cell is a residence
	public static byte isHouse(int type)
	{
		return (byte) (type >= 24 && type <= 35 ? 1 : 0);
	}

	// check if cell is a workplace
	public static byte isOffice(int my, int mx)
	{
		return isOffice(getTyp(my, mx));
	}

	// check if cell is a workplace
	public static byte isOffice(int type)
	{
		return (byte) (type >= 36 && type <= 47 ? 1 : 0);
	}

	public static byte isRoad(int t)
	{
		return (byte) (t >= 7 && t <= 22 ? 1 : 0);
	}

	// check if cell is a road
	public static byte isRoad(int my, int mx)
	{
		// Coordinates outside the grid count as no road, so neighbour searches can probe past the
		// edges.
		return my < 0 || my >= m_my || mx < 0 || mx >= m_mx ? (byte) 0 : isRoad(m_aTyp[my * m_mx + mx]);
	}

	public static byte isRoadCross(int t)
	{ // let 1, only if it crosses.
		switch (t) {
		case 14/*+*/:
		case 18/*T*/:
		case 20/*⊥*/:
		case 21/*⊤*/:
		case 22 /*|-*/:
			return 1;
		default:
			return 0;
		}
	}

	public static byte isRoadCross(int my, int mx)
	{
		return isRoadCross(m_aTyp[my * m_mx + mx]);
	}

	// get the direction of the road from the cell
	public static int searchRoadNei4(int my, int mx, int d4)
	{ // just get direction, not check dead end.
		for (int d4c=d4; d4c<4; ++d4c) {
			if (Map.isRoad(my + Sub.getVY4(d4c), mx + Sub.getVX4(d4c)) != 0)
				return d4c;
		}
		return -1;
	}

	// set cell information
	public static void setPrm(int my, int mx, int i, int v)
	{
		setPrm(my * m_mx + mx, i, v);
	}

	// set cell information
	public static void setPrm(int n, int i, int v)
	{
		m_aPrm[n * 2 + i] = (short) v;
	}

	// set all cell information
	public static void setPrmAll(int my, int mx, int v0, int v1)
	{
		setPrm(my * m_mx + mx, 0, v0);
		setPrm(my * m_mx + mx, 1, v1);
	}

	// set node altitude
	public static void setSLv(int my, int mx, short v)
	{
		// Corner indices go up to m_my and m_mx inclusive; larger values are ignored, negative
		// ones are not checked.
		if(my > m_my || mx > m_mx)
			return;
		m_aSLv[my * (m_mx + 1) + mx] = v;
	}

	// set road direction
	public static void setRoadCrossing(int my, int mx, int d, int ci)
	{
		// Angles below 180 use parameter slot 0 and 180 or more use slot 1.
		setPrm(my, mx, d / 180, ci);
	}

	// set road direction
	public static void setRoadCrossingFollow(int my, int mx, int d4, int ci)
	{
		// A negative crossing index means there is no neighbour in that direction, so nothing is
		// marked.
		if (ci < 0)
			return;

		int dc = d4 * 90;
		// Walks the road cell by cell, tagging each with ci, and stops at the next crossing or a
		// dead end.
		do {
			my += Sub.getVY4(d4);
			mx += Sub.getVX4(d4);
			dc = Map.getRoadNextD360(my, mx, dc);
			d4 = Map.getRoadNextD4(my, mx, d4);
			Map.setRoadCrossing(my, mx, dc, ci);
		} while(d4 >= 0 && Map.isRoadCross(my, mx) == 0);
	}
}

/*
 * Holds buildings in four parallel slot arrays (type, map y, map x, id), where a type of -1 marks
 * a slot as free. add reuses the first free slot or grows the arrays by one, and remove only frees
 * the slot. nextHouse and nextOffice share the cursor m_ni and scan round-robin for the next valid
 * slot of the wanted kind.
 */
using Microsoft.VisualC;

class Building
{
	public static int m_ni;
	public static sbyte[] m_type;
	public static short[] m_my;
	public static short[] m_mx;
	public static int[] m_id;

	public static int add(int my, int mx, int t, int id)
	{
		int i;

		// Stops at the first free slot, or at size() when none is free, which makes add grow the
		// arrays.
		for(i = 0; i < size(); i += 1) {
			if(isValid(i) == 0)
				break;
		}
		if(i == size())
			resize(i + 1);
		add_main(my, mx, t, id, i);
		return i;
	}

	public static void add_main(int my, int mx, int t, int id, int a)
	{
		m_type[a] = (sbyte)t;
		m_my[a] = (short)my;
		m_mx[a] = (short)mx;
		m_id[a] = id;
	}

	public static int getType(int my, int mx)
	{
		int i;

		i = searchIndex(my, mx);
		if(i < 0)
			return -1;
		return m_type[i];
	}

	public static int nextHouse() {
		int n;

		// Checks at most size() slots per call. Because m_ni is shared, nextHouse and nextOffice
		// each resume from wherever the other stopped; with size 4 and m_ni 3, the next check
		// wraps to slot 0.
		for(n = size(); n > 0; n = n - 1) {
			if(m_ni < 0 || (m_ni = m_ni + 1) >= size())
				m_ni = 0;
			if(isValid(m_ni) != 0 && Map.isHouse(m_type[m_ni]) != 0)
				return m_ni;
		}
		return -1;
	}

	public static int nextOffice()
	{
		int n;

		for(n = size(); n > 0; n = n - 1) {
			if(m_ni < 0 || (m_ni = m_ni + 1) >= size())
				m_ni = 0;
			if(isValid(m_ni) != 0 && Map.isOffice(m_type[m_ni]) != 0)
				return m_ni;
		}
		return -1;
	}

	public static byte isValid(int i)
	{
		if(size() <= i || m_type[i] == -1)
			return 0;
		return 1;
	}

	public static void remove(int n)
	{
		// Coordinates and id stay in place, but searchIndex and the next* scans skip the slot
		// because its type is -1.
		m_type[n] = -1;
	}

	public static void resize(int i)
	{
		m_type = QUABEREXLib.arrayresize(m_type, i, -1);
		m_my = QUABEREXLib.arrayresize(m_my, i);
		m_mx = QUABEREXLib.arrayresize(m_mx, i);
		m_id = QUABEREXLib.arrayresize(m_id, i);
	}

	public static int searchIndex(int my, int mx)
	{
		int i;

		for(i = 0; i < size(); i += 1) {
			if(isValid(i) != 0 && my == m_my[i] && mx == m_mx[i])
				return i;
		}
		return -1;
	}

	public static int size()
	{
		return m_type.Length;
	}
}

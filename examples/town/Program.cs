using System;

/// <summary>
/// Lays a street with four crossings and dead-end side roads, then prints the routes that
/// Crossing finds on it.
/// </summary>
class TownExample
{
	static void Main()
	{
		// 2 by 9 cells: side roads (9, down only) above a street that ends at both sides (8, 11)
		// and meets them at four crossings (20).
		sbyte[] street = { 8, 20, 12, 20, 12, 20, 12, 20, 11 };
		Map.init(2, 9);
		Crossing.resize(0);
		for (int x=1; x<9; x+=2)
			Map.m_aTyp[x] = 9;
		// Lays the street from west to east as a player would, registering each crossing as it
		// is laid, so every crossing a scan meets is already known.
		for (int x=0; x<9; ++x) {
			Map.m_aTyp[9 + x] = street[x];
			if (Map.isRoadCross(1, x) != 0)
				Console.WriteLine("crossing " + Crossing.add(1, x) + " at cell (1, " + x + ")");
		}
		print("quickest chain from crossing 0 to 3 (time, crossings)", Crossing.getTimeNeed(0, 3));
		Crossing.setRoadCrossingAll();
		print("via list from road cell (1, 2) to (1, 6) (time, crossings, side of the last one)",
			Crossing.getViaList(1, 2, 1, 6));
	}

	static void print(string what, int[] a)
	{
		Console.WriteLine(what + ": " + (null == a ? "none" : string.Join(" ", a)));
	}
}

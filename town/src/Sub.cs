/// <summary>
/// Shared grid values: the unit step of each direction and the width of the block grid.
/// </summary>
class Sub
{
	public static int m_iBX;	// blocks in a row; set by the caller

	// step of direction d4 (0 right, 1 down, 2 left, 3 up), as Map.getRoadNext(vy, vx) pairs them
	public static int getVY4(int d4)
	{
		return d4 == 1 ? 1 : d4 == 3 ? -1 : 0;
	}

	public static int getVX4(int d4)
	{
		return d4 == 0 ? 1 : d4 == 2 ? -1 : 0;
	}
}

using freetrain.world;

namespace jp.sytelio.file
{
	/// <summary>
	/// World places in the 3D viewer's units, as C3DViewMain.addTrain sends the trains: a cell is
	/// 200 wide, Y is flipped against the world's depth, heights count from the water level.
	/// </summary>
	class ViewUnits
	{
		public static int[] of(Location loc)
		{
			return new int[] {
				loc.x * 200 + 100,
				(World.world.size.y - loc.y) * 200 - 100,
				(loc.z - World.world.waterLevel) * 200 };
		}
	}
}

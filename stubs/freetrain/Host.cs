// Stand-in for the rail game host that loads the jp.sytelio.stk plug-in: the types and members
// that the plug-in calls, as plain holders that a host program (examples/host) fills.
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using freetrain.framework.plugin;
using freetrain.world;

namespace freetrain.framework.plugin
{
	/// <summary>A part of a plug-in, known by its id (a car type is one too).</summary>
	public class Contribution
	{
		public readonly string id;

		public Contribution(string id)
		{
			this.id = id;
		}
	}
}

namespace freetrain.contributions.others
{
	/// <summary>A contribution that adds items to the host's main menu.</summary>
	public abstract class MenuContribution : Contribution
	{
		protected MenuContribution(XmlElement e) : base(e.GetAttribute("id")) {}

		public abstract void mergeMenu(MainMenu containerMenu);
	}
}

namespace freetrain.world
{
	public class Location
	{
		public int x, y, z;

		public Location(int x, int y, int z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	/// <summary>One of eight directions, clockwise from north (0) in 45-degree steps.</summary>
	public class Direction
	{
		public int index;

		public Direction(int index)
		{
			this.index = index;
		}
	}

	public class Clock
	{
		public int year, day, hour, minutes;
	}

	/// <summary>A piece of rail at a place, which the rail leaves by two directions.</summary>
	public class RailPiece
	{
		public Location location;
		public Direction dir1, dir2;
	}

	public class Station
	{
		public string name;
		public Location location;
	}

	public class World
	{
		public static World world;

		public readonly Location size;
		public int waterLevel;
		public readonly Clock clock = new Clock();
		public readonly rail.TrainGroup rootTrainGroup = new rail.TrainGroup();
		/// <summary>The ground height of each (x, y).</summary>
		public readonly int[,] groundLevel;
		public readonly List<RailPiece> rails = new List<RailPiece>();
		public readonly List<Station> stations = new List<Station>();

		public World(int x, int y, int z)
		{
			size = new Location(x, y, z);
			groundLevel = new int[x, y];
		}

		public Location toXYZ(int x, int y, int z)
		{
			return new Location(x, y, z);
		}
	}
}

namespace freetrain.world.rail
{
	public abstract class TrainItem {}

	public class TrainGroup : TrainItem
	{
		public readonly List<TrainItem> items = new List<TrainItem>();
	}

	public class CarState
	{
		public class Placed : CarState
		{
			public Location location;
			public Direction direction;
		}
	}

	public class Train : TrainItem
	{
		public class TrainCar
		{
			public Contribution type;
			public CarState state;
			/// <summary>The car ahead, null for the head.</summary>
			public TrainCar previous;
		}

		public readonly TrainCar head, tail;

		/// <summary>Cars from head to tail.</summary>
		public Train(params TrainCar[] cars)
		{
			for (int i=1; i<cars.Length; ++i)
				cars[i].previous = cars[i - 1];
			head = cars[0];
			tail = cars[cars.Length - 1];
		}

		public bool isPlaced
		{
			get { return head.state is CarState.Placed; }
		}
	}
}

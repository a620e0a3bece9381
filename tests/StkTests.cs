using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using freetrain.contributions.others;
using freetrain.framework.plugin;
using freetrain.world;
using freetrain.world.rail;
using jp.sytelio.file.csv;
using jp.sytelio.file.dxf;
using jp.sytelio.file.xml;
using jp.sytelio.stk;
using Xunit;

public class StkTests
{
	// 3 by 2 cells, water at level 1, a hill of 3 at (2, 1), a north-south rail at level 2 with
	// a station on it.
	static void smallWorld()
	{
		World.world = new World(3, 2, 4);
		World.world.waterLevel = 1;
		World.world.groundLevel[2, 1] = 3;
		World.world.rails.Add(new RailPiece { location = new Location(1, 0, 2), dir1 = new Direction(0), dir2 = new Direction(4) });
		World.world.stations.Add(new Station { name = "駅", location = new Location(1, 0, 2) });
	}

	[Fact]
	public void MergeMenuAddsTheItemToTheSecondTopMenu()
	{
		// As the host does: the class that plugin.xml names, made from its element.
		XmlDocument doc = new XmlDocument();
		doc.Load("plugins/jp.sytelio.stk/plugin.xml");
		XmlElement e = (XmlElement) doc.SelectSingleNode("//contribution");
		// Type.GetType with true throws when the named class cannot be found, so a wrong class
		// attribute fails the test here.
		MenuContribution c = (MenuContribution) Activator.CreateInstance(Type.GetType(e.GetAttribute("class"), true), e);
		MainMenu menu = new MainMenu(new[] { new MenuItem("ファイル"), new MenuItem("表示") });
		c.mergeMenu(menu);
		Assert.Empty(menu.MenuItems[0].MenuItems);
		Assert.Equal("前面展望のようなもの", menu.MenuItems[1].MenuItems[0].Text);
	}

	[Fact]
	public void ExportersWriteTheWorldInViewerUnits()
	{
		smallWorld();
		string fn = Path.Combine(Path.GetTempPath(), "C3DView");
		GroundToXML.exec(new StringBuilder(fn + ".xml"));
		XmlDocument xml = new XmlDocument();
		xml.Load(fn + ".xml");
		Assert.Equal("1", xml.DocumentElement.GetAttribute("waterLevel"));
		// Cells follow the root in row order, so child 5 of the 3-wide world is (2, 1): x
		// 2*200+100 = 500, y (2-1)*200-100 = 100, z (3-1)*200 = 400.
		XmlElement hill = (XmlElement) xml.DocumentElement.ChildNodes[5];
		Assert.Equal(new[] { "500", "100", "400" }, new[] { hill.GetAttribute("x"), hill.GetAttribute("y"), hill.GetAttribute("z") });

		RailToDXF.exec(new StringBuilder(fn + ".dxf"));
		// The piece at (1, 0, 2) maps to (300, 300, 200); direction 0 has a y step of -1, so the
		// start's y is 300 + 100 = 400, and direction 4 gives the end's y of 200.
		Assert.Contains("0\nLINE\n8\nrail\n10\n300\n20\n400\n30\n200\n11\n300\n21\n200\n31\n200\n0\nENDSEC\n", File.ReadAllText(fn + ".dxf"));

		StationToCSV.exec(CSV_ary2csv.CSV_CreateFile_WRITE(new StringBuilder(fn)));
		Assert.Equal("駅,300,300,200\n", File.ReadAllText(fn + ".csv"));
	}

	/// <summary>
	/// Car i gets types[i] and places[i], so places must be no shorter than types.
	/// </summary>
	static Train train(CarState.Placed[] places, params string[] types)
	{
		Train.TrainCar[] cars = new Train.TrainCar[types.Length];
		for (int i=0; i<types.Length; ++i)
			cars[i] = new Train.TrainCar { type = new Contribution(types[i]), state = places[i] };
		return new Train(cars);
	}

	static CarState.Placed place(int x, int y, int z, int d)
	{
		return new CarState.Placed { location = new Location(x, y, z), direction = new Direction(d) };
	}

	[Fact]
	public void FeedSendsEveryPlacedCarFromTailToHead()
	{
		TrainGroup root = new TrainGroup(), nested = new TrainGroup();
		// car.red and car.blue are the first two lines of list.txt; car.green is not listed.
		root.items.Add(train(new[] { place(2, 1, 2, 2), place(1, 1, 2, 3) }, "car.blue", "car.green"));
		// Its only car has a null state, so isPlaced is false for this train.
		root.items.Add(train(new CarState.Placed[] { null }, "car.red"));
		nested.items.Add(train(new[] { place(0, 0, 1, 0) }, "car.blue"));
		root.items.Add(nested);
		Process pr = null;
		C3DViewMain feed = new C3DViewMain(ref pr, null, 2, 1);
		feed.readPlugin();
		string ms = "t=0";
		feed.addTrain(ref ms, root);
		Assert.Equal("t=0,p=0;300;100;200;315,p=1;500;100;200;0,p=1;100;300;0;90", ms);
	}
}

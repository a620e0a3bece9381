using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using freetrain.world;
using jp.sytelio.file.csv;
using jp.sytelio.file.dxf;
using jp.sytelio.file.xml;
using jp.sytelio.stk;
using Xunit;

public class Part002Tests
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
		XmlDocument doc = new XmlDocument();
		doc.LoadXml("<contribution id='c3dview'/>");
		MainMenu menu = new MainMenu(new[] { new MenuItem("ファイル"), new MenuItem("表示") });
		new C3DView(doc.DocumentElement).mergeMenu(menu);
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
		XmlElement hill = (XmlElement) xml.DocumentElement.ChildNodes[5];
		Assert.Equal(new[] { "500", "100", "400" }, new[] { hill.GetAttribute("x"), hill.GetAttribute("y"), hill.GetAttribute("z") });

		RailToDXF.exec(new StringBuilder(fn + ".dxf"));
		Assert.Contains("0\nLINE\n8\nrail\n10\n300\n20\n400\n30\n200\n11\n300\n21\n200\n31\n200\n0\nENDSEC\n", File.ReadAllText(fn + ".dxf"));

		StationToCSV.exec(CSV_ary2csv.CSV_CreateFile_WRITE(new StringBuilder(fn)));
		Assert.Equal("駅,300,300,200\n", File.ReadAllText(fn + ".csv"));
	}
}

using System;
using System.Windows.Forms;
using System.Xml;
using freetrain.contributions.others;
using freetrain.framework.plugin;
using freetrain.world;
using freetrain.world.rail;

/// <summary>
/// Plays the host's part for the jp.sytelio.stk plug-in: a small world, a window with a main
/// menu, and the plug-in created from its plugin.xml.
/// </summary>
class HostExample
{
	[STAThread]
	static void Main()
	{
		// 8 by 6 cells at level 1 above water at 0, with a hill of 3 at (5, 1).
		World w = World.world = new World(8, 6, 4);
		for (int x=0; x<8; ++x)
			for (int y=0; y<6; ++y)
				w.groundLevel[x, y] = 1;
		w.groundLevel[5, 1] = 3;
		w.groundLevel[4, 1] = w.groundLevel[6, 1] = w.groundLevel[5, 0] = w.groundLevel[5, 2] = 2;
		// An east-west line on row 3 with a station at (3, 3).
		for (int x=0; x<8; ++x)
			w.rails.Add(new RailPiece { location = new Location(x, 3, 1), dir1 = new Direction(6), dir2 = new Direction(2) });
		w.stations.Add(new Station { name = "中央駅", location = new Location(3, 3, 1) });
		w.clock.year = 1;
		w.clock.day = 10;
		w.clock.hour = 8;
		w.clock.minutes = 30;
		// Three cars heading east at the root (car.green is not in list.txt), one in a nested group.
		w.rootTrainGroup.items.Add(train(6, "car.red", "car.blue", "car.green"));
		TrainGroup g = new TrainGroup();
		g.items.Add(train(1, "car.blue"));
		w.rootTrainGroup.items.Add(g);

		XmlDocument doc = new XmlDocument();
		doc.Load("plugins/jp.sytelio.stk/plugin.xml");
		XmlElement e = (XmlElement) doc.SelectSingleNode("//contribution");
		MenuContribution c = (MenuContribution) Activator.CreateInstance(Type.GetType(e.GetAttribute("class"), true), e);

		Form form = new Form();
		form.Text = "host";
		form.Menu = new MainMenu(new[] { new MenuItem("ファイル"), new MenuItem("表示") });
		c.mergeMenu(form.Menu);
		Application.Run(form);
	}

	// Cars from the head at x westward on row 3.
	static Train train(int x, params string[] types)
	{
		Train.TrainCar[] cars = new Train.TrainCar[types.Length];
		for (int i=0; i<types.Length; ++i) {
			cars[i] = new Train.TrainCar { type = new Contribution(types[i]),
				state = new CarState.Placed { location = new Location(x - i, 3, 1), direction = new Direction(2) } };
		}
		return new Train(cars);
	}
}

/*
 * Writes the world's ground heights to an indented UTF-8 XML file whose root carries the world
 * size and water level, followed by one cell child per (x, y) giving that cell's ground point in
 * viewer units from ViewUnits.of.
 */
using System.Text;
using System.Xml;
using freetrain.world;

namespace jp.sytelio.file.xml
{
	/// <summary>
	/// 地表の高さをＸｍｌファイルに書き出す
	/// </summary>
	class GroundToXML
	{
		public static void exec(StringBuilder fn)
		{
			World w = World.world;
			using(XmlTextWriter xw = new XmlTextWriter(fn.ToString(), Encoding.UTF8)){
				xw.Formatting = Formatting.Indented;
				xw.WriteStartDocument();
				xw.WriteStartElement("ground");
				xw.WriteAttributeString("x", w.size.x.ToString());
				xw.WriteAttributeString("y", w.size.y.ToString());
				xw.WriteAttributeString("z", w.size.z.ToString());
				xw.WriteAttributeString("waterLevel", w.waterLevel.ToString());
				// Rows are outer and columns inner, so child k is cell (k % size.x, k / size.x);
				// the test reads child 5 of a 3-wide world as (2, 1).
				for(int y=0; y < w.size.y; y++){
					for(int x=0; x < w.size.x; x++){
						int[] p = ViewUnits.of(new Location(x, y, w.groundLevel[x, y]));
						xw.WriteStartElement("cell");
						xw.WriteAttributeString("x", p[0].ToString());
						xw.WriteAttributeString("y", p[1].ToString());
						xw.WriteAttributeString("z", p[2].ToString());
						xw.WriteEndElement();
					}
				}
				xw.WriteEndElement();
			}
		}
	}
}

using System.IO;
using System.Text;
using freetrain.world;

namespace jp.sytelio.file.dxf
{
	/// <summary>
	/// 線路をＤＸＦファイルに書き出す
	/// </summary>
	class RailToDXF
	{
		///<summary>方向0-7（北から時計回り）の東向き、南向きの歩幅</summary>
		static readonly int[] m_dx = { 0, 1, 1, 1, 0, -1, -1, -1 };
		static readonly int[] m_dy = { -1, -1, 0, 1, 1, 1, 0, -1 };

		public static void exec(StringBuilder fn)
		{
			using(StreamWriter sw = new StreamWriter(fn.ToString())){
				sw.Write("0\nSECTION\n2\nENTITIES\n");
				// Each piece is a LINE between the two cell edges that the rail leaves by.
				foreach(RailPiece rp in World.world.rails){
					int[] p = ViewUnits.of(rp.location);
					sw.Write("0\nLINE\n8\nrail\n");
					write(sw, 0, p, rp.dir1);
					write(sw, 1, p, rp.dir2);
				}
				sw.Write("0\nENDSEC\n0\nEOF\n");
			}
		}

		///<summary>線の端点（i=0が始点、1が終点）</summary>
		static void write(StreamWriter sw, int i, int[] p, Direction d){
			sw.Write("1" + i + "\n" + (p[0] + m_dx[d.index] * 100) + "\n");
			sw.Write("2" + i + "\n" + (p[1] - m_dy[d.index] * 100) + "\n");
			sw.Write("3" + i + "\n" + p[2] + "\n");
		}
	}
}

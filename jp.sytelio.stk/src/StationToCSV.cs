/*
 * Writes each station's name and viewer-unit position as one row through the CSV handle h, closing
 * the handle after the last row.
 */
using System;
using freetrain.world;
using jp.sytelio.stk;

namespace jp.sytelio.file.csv
{
	/// <summary>
	/// 駅の名前と位置をＣＳＶファイルに書き出す
	/// </summary>
	class StationToCSV
	{
		public static void exec(IntPtr h)
		{
			foreach(Station st in World.world.stations){
				int[] p = ViewUnits.of(st.location);
				string[] row = { st.name, p[0].ToString(), p[1].ToString(), p[2].ToString() };
				CSV_ary2csv.CSV_WriteLine(h, row, row.Length);
			}
			CSV_ary2csv.CSV_CloseFile(h);
		}
	}
}

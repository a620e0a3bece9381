/*
 * Adds a menu command that writes the world to XML, DXF and CSV files, starts an external 3D
 * viewer with those files, and then keeps that viewer fed with train positions. onClick refreshes
 * the world extents, writes the three files, launches the viewer and waits until it has a main
 * window. It then picks a train from the root group and, if it finds one, starts a worker thread
 * running C3DViewMain.Run. That worker polls the game clock and every placed train about every 100
 * ms, sending each snapshot as a WM_COPYDATA string until the viewer exits. The m_ly height is
 * computed on the menu thread and copied into the worker when it is constructed.
 */
using System;
using System.Windows.Forms;
using System.Xml;

using freetrain.framework.plugin;
using System.Diagnostics;
using System.Text;
using System.IO;
using System.Runtime.InteropServices;

using freetrain.world;
using freetrain.world.rail;
using freetrain.contributions.others;
using System.Threading;
using System.Collections;

using jp.sytelio.file.xml;
using jp.sytelio.file.dxf;
using jp.sytelio.file.csv;


namespace jp.sytelio.stk
{
	/// <summary>
	/// メニューから前面展望のようなものを起動する
	/// </summary>
	public class C3DView : MenuContribution
	{
		///<summary>マップサイズ</summary>
		public int	m_wz;
		public int	m_wy;
		public int	m_wx;
		///<summary>立体３Ｄが収まるサイズ</summary>
		public int	m_lz;
		public int	m_ly;
		public int	m_lx;

		public C3DView(XmlElement e) : base(e) {}

		public override void mergeMenu(MainMenu containerMenu)
		{
			MenuItem mi = new MenuItem("前面展望のようなもの", new System.EventHandler(this.onClick));
			// Index 1 is the second top-level menu, so the container must have at least two menus.
			containerMenu.MenuItems[1].MenuItems.Add(mi);
		}

		///<summary>
		///サイズを更新する
		///</summary>
		private void renewLZYX(){
			// The m_w* fields hold the grid sizes. The loops map every grid cell through toXYZ and
			// keep the largest coordinate on each axis.
			m_wz = World.world.size.z;
			m_wy = World.world.size.y;
			m_wx = World.world.size.x;

			m_lz = 0;
			m_ly = 0;
			m_lx = 0;
			for(int wz=0; wz < m_wz; wz++){
				for(int wy=0; wy < m_wy; wy++){
					for(int wx=0; wx < m_wx; wx++){
						Location loc = World.world.toXYZ(wx, wy, wz);
						if(m_lz < loc.z)m_lz = loc.z;
						if(m_ly < loc.y)m_ly = loc.y;
						if(m_lx < loc.x)m_lx = loc.x;
					}
				}
			}
			// The increments turn the largest index into a count. For example, a largest loc.y of
			// 9 gives m_ly = 10.
			m_lz ++;
			m_ly ++;
			m_lx ++;
		}


		/// <summary>
		/// 前面展望のようなものを起動する
		/// </summary>
		private void onClick(object sender, System.EventArgs e)
		{
			renewLZYX();

			//Ｘｍｌ，ｄｘｆ，ＣＳＶファイルの生成
			StringBuilder fn_xml = new StringBuilder(@".\plugins\jp.sytelio.stk\bin\C3DView.xml");
			GroundToXML.exec(fn_xml);

			StringBuilder fn_dxf = new StringBuilder(@".\plugins\jp.sytelio.stk\bin\C3DView.dxf");
			RailToDXF.exec(fn_dxf);

			StringBuilder fn_csv = new StringBuilder(@".\plugins\jp.sytelio.stk\bin\C3DView");
			StationToCSV.exec(CSV_ary2csv.CSV_CreateFile_WRITE(fn_csv));

			//立体３Ｄビューに渡す読込みファイルのパス、引数
			Process pr = new Process();
			pr.StartInfo.FileName = @".\plugins\jp.sytelio.stk\bin\stk5.exe";
			pr.StartInfo.Arguments = @"-X.\plugins\jp.sytelio.stk\bin\C3DView.xml -D.\plugins\jp.sytelio.stk\bin\C3DView.dxf -C.\plugins\jp.sytelio.stk\bin\C3DView.csv";

			//立体３Ｄビュー起動
			pr.Start();
			// WaitForInputIdle alone does not guarantee a window, and sendMsg needs one. Refresh
			// is required because Process caches MainWindowHandle. The loop also stops if the
			// viewer exits.
			pr.WaitForInputIdle();

			//ウィンドウハンドル生成されるまで待つ
			while(pr.MainWindowHandle == IntPtr.Zero && ! pr.HasExited){
				System.Threading.Thread.Sleep(1);
				pr.Refresh();
			}

			//配置済みの列車を探す
			Train			tr = null;
			// Only direct children of the root group are examined. tr stays null only when that
			// group holds no Train at all.
			TrainGroup		tg = World.world.rootTrainGroup;
			foreach(TrainItem tgi in tg.items){
				if(tgi is TrainGroup){
				}else{
					tr = (Train)tgi;
					if(tr.isPlaced){
						break;
					}
				}
			}
			if(tr == null){
				//諸般の事情で中止
				pr.CloseMainWindow();
			}else{
				//３Ｄビューに渡すとき使用
				C3DViewMain threadTarget = new C3DViewMain(ref pr, tr, m_ly, World.world.waterLevel);
				Thread thread = new Thread(new ThreadStart(threadTarget.Run));

				//３Ｄビューに渡す作業スレッドの作成と開始
				thread.Start();

			}//_tr==null回

		}//onClickの終かっこ
	}//C3DView classの終かっこ

    
	/// <summary>
	/// 立体３Ｄビューに渡す作業スレッドのクラス
	/// </summary>
	class C3DViewMain{
		public struct COPYDATASTRUCT{
			public int dwData;
			public int cbData;
			public string lpData;
		}

		///<summary>３Ｄビューに送る識別コード</summary>
		public const int WM_COPYDATA = 0x4A;

		///<summary>Openした立体３Ｄ鉄道の情報</summary>
		private ArrayList		m_alID = new ArrayList(); 
		///<summary>立体３Ｄ鉄道のprocess</summary>
		private Process			m_pr;
		///<summary>freetrainの運転アイコン</summary>
		private Train			m_tr;
		///<summary>マップサイズ</summary>
		private int				m_ly;
		///<summary>立体３Ｄに関する海面の高さ(適量)</summary>
		private int				m_sl;

		///<summary>立体３Ｄビューに列車情報を通知する</summary>
		[DllImport("User32.dll")]
		public static extern int SendMessage(int hWnd, int Msg, int wParam, ref COPYDATASTRUCT lParam);

		/// <summary>
		///  コンストラクタ
		/// </summary>
		public C3DViewMain(ref Process pr, Train tr, int ly, int sl){
			m_pr = pr;
			m_tr = tr;
			m_ly = ly;
			m_sl = sl;
		}
		/// <summary>
		/// 先頭車両の、マップ座標を返す
		/// </summary>
		public Location getLocation(Train tr){
			return getLocation(tr.head);
		}
		/// <summary>
		/// 車両の、マップ座標を返す
		/// </summary>
		public Location getLocation(Train.TrainCar tc){
			// The cast throws if the car is not placed. addTrain only reaches cars of placed
			// trains.
			CarState.Placed	_cp = (CarState.Placed)tc.state;
			return _cp.location; 
		}
		/// <summary>
		/// 先頭車両の、方向インデックスを返す
		/// </summary>
		public int getDirectionIndex(Train tr){
			return getDirectionIndex(tr.head);
		}
		/// <summary>
		/// 車両の、方向インデックスを返す
		/// </summary>
		public int getDirectionIndex(Train.TrainCar tc){
			CarState.Placed	_cp = (CarState.Placed)tc.state;
			return _cp.direction.index;
		}

		/// <summary>
		/// plugin/list.txtを読込み、plugin名をアクセス可能にする
		/// </summary>
		public void readPlugin(){
			try{
				using(StreamReader file = new StreamReader(@"plugins\jp.sytelio.stk\bin\plugin\list.txt")){
					string s;
					while( (s = file.ReadLine()) != null){
						// Only the text before the first slash or backslash is kept; for example,
						// "abc/def" stores "abc". An entry's position in m_alID becomes the id
						// sent to the viewer.
						string[] sa = s.Split(new Char[] {'/', '\\'});
						m_alID.Add(sa[0]);
					}
				}

			}catch(Exception e){
				System.Windows.Forms.MessageBox.Show(e.Message);
			}

		}
		/// <summary>
		/// Contributionのｔｙｐｅを集合Ａ列の順番に割り出す
		/// </summary>
		public int getID(Train.TrainCar tc){
			for(int i=0; i<m_alID.Count; i++){
				if(((string)m_alID[i]).CompareTo(tc.type.id) == 0){
					return i;
				}
			}
			// An unmatched type also yields 0, the same value as the first entry.
			return 0;
		}

		/// <summary>
		/// 指定した列車の座標、加えて編成中の列車を再帰的に処理し、ＭＳＧを作成する
		/// </summary>
		/// 参照渡しにして処理回数を軽減できる
		public void addTrain(ref string ms, TrainGroup tg){
			//再帰
			foreach(TrainItem tgi in tg.items){
				Train tr;
				if(tgi is TrainGroup){
					addTrain(ref ms, (TrainGroup)tgi);
					continue;
				}else{
					tr = (Train)tgi;
					if(tr.isPlaced){
					}else{
						continue;
					}
				}

				//実行
				Train.TrainCar	tc = tr.tail;
				do{
					Location loc = getLocation(tc);
					ms += ",p=" + getID(tc);					//Contributionのid + Train.car.pos

					// One block is 200 units and x is shifted to the block centre. Y is flipped
					// against m_ly: with m_ly = 10 and y = 3, the value is 1300.
					ms += ";" + (loc.x*200 + 100);				//マップ X座標 + 1/2 * 単位サイズ
					ms += ";" + ((m_ly - loc.y)*200 - 100);		//マップ Y座標 + 縦方向に1ブロック・単位サイズ
					ms += ";" + ((loc.z - m_sl)*200);			//マップ Z座標 - m_sl
					// For indices 0 to 7 this gives (10 - index) % 8 times 45 degrees. Index 2
					// gives 0 and index 0 gives 90.
					ms += ";" + ((10 - getDirectionIndex(tc))%8 * 360/8);//車両方向0-7/restart at 0, times* 360/8

					tc = tc.previous;							//大きいindex → 小さいindex
				}while(tc != null);								//先頭車両まで
			}
		}
		/// <summary>
		/// メインスレッドは、freetrainへ質問中
		/// </summary>
		public void Run(){
			readPlugin();

			while(! m_pr.HasExited){
				//時刻
				long t;
				// The result is minutes counted from the origin. Year 1, day 0 at 0:00 gives
				// 89*24*60 = 128160, sent as 7689600000 ms. A long is used because that value
				// exceeds the int range.
				t =	World.world.clock.year	- 1;
				t =	t * 365	+	World.world.clock.day;
				t += 89;				//Y1の3/31を起点とする
				t =	t * 24	+	World.world.clock.hour;
				t = t * 60	+	World.world.clock.minutes;
				string s;

				s = "t=" + t*60*1000 ;	//ミリ秒単位

				//ContributionのｉｄとTrainCar.ｐｏｓを送る
				addTrain(ref s, World.world.rootTrainGroup);

				sendMsg(m_pr, s);		//表示変化のための描画要請
				Thread.Sleep(100);		//100m秒後に再度描画
			}
		}


		/// <summary>プロセスにメッセージを送る</summary>
		private void sendMsg(Process pr, string s){
			sendMsg((int)pr.MainWindowHandle, s);
		}

		/// <summary>ウィンドウハンドルにメッセージを送る</summary>
		private void sendMsg(int hWnd, string s){
			// cbData is the byte length in the system default encoding plus one for the
			// terminating null written with lpData.
			int ls = Encoding.Default.GetBytes(s).Length;

			COPYDATASTRUCT cds;
			cds.dwData = 0;
			cds.lpData = s;
			cds.cbData = ls+1;

			// SendMessage blocks until the viewer's window procedure has handled the message.
			SendMessage(hWnd, WM_COPYDATA , 0, ref cds);
		}

	}//class C3DViewMainの終かっことC3DView.cs全文の終かっこ

}//C3DView.cs用namespaceの終かっこ

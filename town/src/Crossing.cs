/// <summary>
/// Builds a graph of road crossings on the Map grid and finds routes over it. Each crossing has a
/// cell position, plus four neighbour slots and four travel-time slots stored at n*4+d4 in flat
/// arrays. add registers a crossing, and scanNeighbor walks the roads in all four directions to
/// fill those slots on both ends. getTimeNeed expands crossings in order of arrival time to build
/// the crossing sequence between two crossings. getViaList tries the crossings at both ends of the
/// start and goal cells and keeps the quickest.
/// </summary>
class Crossing
{
	public static short[] m_my;   // 交差点のマスY座標
	public static short[] m_mx;   // 交差点のマスX座標
	public static short[] m_aNI;   // 隣接交差点（4要素）
	public static short[] m_aNT;   // 道に沿って進む先の距離による所要時間

	/// 追加
	public static int add(int my, int mx)
	{
		// すでに登録済みか？
		for (int i=0; i<size(); ++i) {
			// Re-adding a known crossing rescans its roads and returns its existing index, so a
			// repeated add refreshes its links instead of adding a duplicate.
			if (isValid(i) != 0 && m_my[i] == my && m_mx[i] == mx) {
				scanNeighbor(i);
				return i;
			}
		}

		// 次の領域を探す
		int n;
		for (n=0; n<size(); ++n) {
			if (isValid(n) == 0)
				break;
		}

		// 空き容量がピッタリなら、一つ増やす
		if (n == size())
			resize(n + 1);

		// 交差点座標を保持
		m_my[n] = (short) my;
		m_mx[n] = (short) mx;

		// 隣接交差点を探す
		scanNeighbor(n);

		return n;
	}

	/// 隣接交差点
	public static int getNI(int n, int d4)
	{ // n=番号、d4=方角番号
		return m_aNI[n * 4 + d4];
	}

	/// 隣接交差点までの距離
	public static int getNT(int n, int d4)
	{ // n=番号、d4=方角番号
		return m_aNT[n * 4 + d4];
	}

	/// 交差点からの道伸び方向
	public static int getRoadConnectD4(int my, int mx, int ci)
	{
		int d4;

		// 交差点か？
		if (Map.isRoadCross(my, mx) != 0) {
			int i = searchIndex(my, mx);
			// The direction is the slot that holds neighbour ci; when no slot matches, direction 3
			// is assumed.
			if (getNI(i, 0) == ci) // 右
				d4 = 0;
			else if (getNI(i, 1) == ci)
				d4 = 1;
			else if (getNI(i, 2) == ci)
				d4 = 2;
			else
				d4 = 3;
		} else {
			d4 = Map.getRoadConnectD4(my, mx, ci);
		}
		return d4;
	}

	/// 次の道の位置とtype
	public static int[] getRoadNextMRYX(int my, int mx, int ci)
	{
		return Map.getRoadNext(getRoadConnectD4(my, mx, ci));
	}

	/// 次の道の位置とtype (相対値)
	public static int[] getRoadNextRYX(int my, int mx, int cy, int cx)
	{
		// cy,cxへの方向はどっち
		int[] r = null;
		if (my == cy && mx == cx)
			return null;

		int cvy = cy - my;
		int cvx = cx - mx;
		
		// 交差点同士のブロック移動ならすぐに計算できる
		if(QUABEREXLib.abs(cvy) + QUABEREXLib.abs(cvx) == 1) {
			r = Map.getRoadNext(cvy, cvx);
		} else { // 計算できないならcx,cyの交差点を探す
			r = getRoadNextMRYX(my, mx, searchIndex(cy, cx));
		}
		// getRoadNext gives an offset inside a 100-unit cell, so adding the cell times 100 gives
		// an absolute point: cell (2,3) heading to (2,4) gets [64,100] and returns [264,400].
		r[0] += my * 100;
		r[1] += mx * 100;
		return r;
	}

	/// 交差点情報
	public static int[] getViaList(int fmy, int fmx, int tmy, int tmx)
	{
		int[] md = Map.getCrossingShortest(fmy, fmx);
		int[] td = Map.getCrossingShortest(tmy, tmx);

		int[] aL = null;
		for (int j=0; j<2; ++j) {
			if (md[j] < 0)
				continue;
			for (int k=0; k<2; ++k) {
				if (td[k] < 0)
					continue;
				int[] vt = getTimeNeed(md[j], td[k]);
				if (null != vt) {
					// Keeps the quickest of up to four start/goal crossing pairs, then appends the
					// goal crossing's slot that leads to the other crossing of the goal cell.
					if (null == aL || vt[0] < aL[0]) {
						// 時間+スポット+行き先交差点+1個手前の交差点
						aL = QUABEREXLib.arrayadd(vt, searchNI(td[k], td[1-k]));
					}
				}
			}
		}

		return aL;
	}

	// 交差点を結ぶ最小所用時間ルートを割り出す
	public static int[] getTimeNeed(int si, int di)
	{
		// 初期化
		int[] adn = new int[size()];
		int[] anp = new int[size()];

		// 開始点の所要時間を1としてマーキング
		adn[si] = 1;
		int dn = 1;

		// 到着地点に辿り着くまでループ
		while(adn[di] == 0) {
			int an = int.MaxValue;
			// ●とマーキングされた交差点すべてに対して
			for (int n=0; n<size(); ++n) {
				// an collects the smallest time above dn, which becomes the next frontier; if
				// nothing is left it stays MaxValue and the search stops.
				if (an > adn[n] && adn[n] > dn)
					an = adn[n];
				if (adn[n] != dn)
					continue;
				// すべて隣接交差点へ●及び時刻をマーキング
				for (int d4=0; d4<4; ++d4) {
					int m = getNI(n, d4);
					if (m >= 0 && adn[m] == 0) {
						// A crossing keeps the first time it is given and is never updated
						// afterwards.
						adn[m] = adn[n] + getNT(n, d4);
						anp[m] = n; // 前の交差点を保持
						if (an > adn[m])
							an = adn[m];
					}
				}
			}
			if (an == int.MaxValue)
				break;
			dn = an;
		}

		if (adn[di] == 0) {
			return null;
		}

		// 所要時間、交差点番号、番号
		int[] n2 = new int[size()];
		int[] aL;
		int c = 0;
		for (int n=di; n!=si; ++c) {
			n2[c] = anp[n];
			n = n2[c];
		}

		// Fewer than two steps, as for adjacent or identical crossings, yields null. Example: the
		// path 0→2→5 gives c=2 and the result [time,0,2,5].
		if (c < 2)
			return null;

		// 所要時間、交差点数、通過点
		aL = new int[c + 2];
		aL[0] = adn[di];
		for (int n=1; n<=c; ++n)
			aL[n] = n2[c - n];
		aL[c + 1] = di;

		return aL;
	}

	// 交差点がもうひとつ見つからなかったら、その方向へ探しに行く
	public static void scanNeighbor(int n)
	{
		for (int d=0; d<360; d+=90) {
			scanNeighbor_main(n, d);
		}
	}

	// 交差点がもうひとつ見つからなかったら、その方向へ探しに行く
	public static void scanNeighbor_main(int n, int d)
	{
		int d4 = d / 90;
		int my = m_my[n];
		int mx = m_mx[n];
		// No neighbour until the scan meets one, so a dead end leaves -1.
		setNI(n, d / 90, -1);

		//dirn = DOWN or UP or LEFT or RIGHT
		while(d4 >= 0) {
			//向いてる方向を優先して道探し
			int vy = Sub.getVY4(d4);
			int vx = Sub.getVX4(d4);

			// 1マス進む
			my += vy;
			mx += vx;

			// 行き先が道ではない
			if (Map.isRoad(my, mx) == 0) {
				setNI(n, d4, -1);
				break;
			}

			// 入力方向が交差点であるか調べる
			if(Map.isRoadCross(my, mx) != 0) {
				int nf = searchIndex(my, mx);
				setNI(n, d / 90, nf);

				// 所要時間を代入する
				int nn = (QUABEREXLib.abs(my - m_my[n]) + QUABEREXLib.abs(mx - m_mx[n])) * 2;
				setNT(n, d / 90, nn);

				// The reverse link is stored too, so one scan fills both crossings; a crossing not
				// registered yet gets it from its own scan when it is added.
				d4 = (d4 + 2) & 3;
				if (nf >= 0) {
					setNI(nf, d4, n);
					setNT(nf, d4, nn);
				}

				break;
			}

			// 行き先を2方向に絞る
			int d4r = Map.searchRoadNei4(my, mx, d4);
			if (d4r == d4)
				continue;
			d4r = Map.searchRoadNei4(my, mx, 0);
			if (d4r == ((d4+2)&3))
				d4 = Map.searchRoadNei4(my, mx, d4r + 1);
			else
				d4 = d4r;
		}
	}

	// my, mxの交差点を探して返す
	public static int searchIndex(int my, int mx)
	{
		for (int n=0; n<size(); ++n) {
			if (isValid(n) != 0 && m_my[n] == my && m_mx[n] == mx)
				return n;
		}
		return -1;
	}

	/// 隣接交差点のインデックス (t=隣接交差点番号)
	public static int searchNI(int n, int t)
	{
		for (int i=0; i<4; ++i) {
			if (getNI(n, i) == t)
				return i;
		}
		return -1;
	}

	/// 隣接交差点を保持
	public static void setNI(int n, int d4, int v)
	{
		m_aNI[n * 4 + d4] = (short) v;
	}

	/// 隣接交差点までの距離を保持
	public static void setNT(int n, int d4, int v)
	{
		m_aNT[n * 4 + d4] = (short) v;
	}

	/// 有効か？
	public static byte isValid(int n)
	{
		return (byte) (n < size() && m_my[n] >= 0 ? 1 : 0);
	}

	/// サイズ調整
	public static void resize(int n)
	{
		m_my = QUABEREXLib.arrayresize(m_my, n);
		m_mx = QUABEREXLib.arrayresize(m_mx, n);
		m_aNI = QUABEREXLib.arrayresize(m_aNI, n * 4);
		m_aNT = QUABEREXLib.arrayresize(m_aNT, n * 4);
	}

	/// 交差点から道をのばす
	public static void setRoadCrossing(int n, int d4)
	{
		if(isValid(n) == 0)
			return;
		Map.setRoadCrossingFollow(m_my[n], m_mx[n], d4, getNI(n, d4));
	}

	/// 交差点から道をのばす
	public static void setRoadCrossing(int n)
	{
		for (int d4=0; d4<4; ++d4)
			setRoadCrossing(n, d4);
	}

	/// 交差点から道をのばす
	public static void setRoadCrossingAll()
	{
		for (int n=0; n<size(); ++n)
			setRoadCrossing(n);
	}

	public static int size()
	{
		return m_my.Length;
	}
}

/*
 * Tests the town stores through their static members: map cells and corner heights, compression,
 * road directions, crossings and the chains between them, blocks, buildings, antennas, road
 * segments, routes, transfers and waiting travelers. Each test rebuilds the state it needs by
 * calling init or resize and setting fields directly. lay and layStreet build road maps and
 * register their crossings in cell index order.
 */
using Xunit;

// The stores are static, so the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class TownTests
{
	// Lays a map of my by mx cells, then registers its crossings in order, so a scan may meet a
	// crossing not registered yet.
	static void lay(int my, int mx, params sbyte[] types)
	{
		Map.init(my, mx);
		Crossing.resize(0);
		Map.m_aTyp = types;
		for (int i=0; i<types.Length; ++i) {
			// Index i is row i / mx, column i % mx; in layStreet the 20s at indexes 10, 12, 14 and
			// 16 become crossings 0 to 3 at (1, 1), (1, 3), (1, 5) and (1, 7).
			if (Map.isRoadCross(types[i]) != 0)
				Crossing.add(i / mx, i % mx);
		}
	}

	// A street with four crossings (20) under dead-end side roads (9), ending at both sides.
	static void layStreet()
	{
		lay(2, 9, 0, 9, 0, 9, 0, 9, 0, 9, 0,
			8, 20, 12, 20, 12, 20, 12, 20, 11);
	}

	[Fact]
	public void MapHoldsCellsAndCornerHeights()
	{
		Map.init(3, 4);
		// A 3 by 4 map has 12 cells, 24 parameter entries (two per cell, read back by
		// getCrossingShortest) and 20 corner heights, (3 + 1) * (4 + 1).
		Assert.Equal(new[] { 12, 24, 20 }, new[] { Map.m_aTyp.Length, Map.m_aPrm.Length, Map.m_aSLv.Length });
		Map.m_aTyp[1 * 4 + 2] = 36;
		Map.setPrmAll(1, 2, 5, -1);
		Map.setSLv(2, 1, 10);
		Map.setSLv(2, 2, 20);
		Map.setSLv(3, 1, 30);
		Map.setSLv(3, 2, 40);
		Assert.Equal(36, Map.getTyp(1, 2));
		Assert.Equal(new[] { 5, -1 }, Map.getCrossingShortest(1, 2));
		// Real coordinates run 100 per cell: ry 250 is halfway between corner rows 2 and 3 at
		// column 1, (10 + 30) / 2 = 20; rx 150 on row 2 gives (10 + 20) / 2 = 15; both halfway
		// average all four corners to 25, as getAZ does for cell (2, 1).
		Assert.Equal(20f, Map.getZ_RY(250, 1));
		Assert.Equal(15f, Map.getZ_RX(2, 150));
		Assert.Equal(25f, Map.getZ_RYX(250, 150));
		Assert.Equal(25, Map.getAZ(2, 1));
		Assert.Equal(40f, Map.getZAngle(2, 1, 0.5f, 1f));
	}

	[Fact]
	public void CompressKeepsTypesAndHeightsOverLongRuns()
	{
		// 400 equal types and 441 heights: runs longer than a compressed count can hold.
		Map.init(20, 20);
		Map.m_aTyp[399] = 24;
		Map.setSLv(0, 0, -3);
		sbyte[] typ = Map.m_aTyp;
		short[] slv = Map.m_aSLv;
		// The 399 equal types before the 24 make a run longer than the 127 an sbyte count can
		// hold.
		Map.compress();
		Assert.True(Map.m_aTyC.Length < typ.Length && Map.m_aSLC.Length < slv.Length);
		Map.m_aTyp = null;
		Map.m_aSLv = null;
		Map.decompress();
		Assert.Equal(typ, Map.m_aTyp);
		Assert.Equal(slv, Map.m_aSLv);
	}

	[Fact]
	public void MapRoadsGiveDirectionsAndNeighbours()
	{
		// A street that bends down (13) into a vertical road (17), beside a house and an office.
		Map.init(3, 3);
		Map.m_aTyp = new sbyte[] { 0, 0, 0, 12, 12, 13, 24, 36, 17 };
		// Row 1 reads 12, 12, 13 and (2, 2) holds 17: the straight 12 faces 0 degrees, the bend 13
		// faces 45 and the vertical 17 faces 90.
		Assert.Equal(new[] { 0, 45, 90 }, new[] { Map.getRoadD(1, 0), Map.getRoadD(1, 2), Map.getRoadD(2, 2) });
		Assert.Equal(new[] { 1, 2 }, new[] { Map.getRoadD4(1, 2, 0), Map.getRoadD4(1, 2, 2) });
		Assert.Equal(1, Map.searchRoadNei4(1, 2, 0));
		Assert.Equal(1, Map.getRoadNextD4(1, 2, 0));
		Assert.Equal(-1, Map.getRoadNextD4(2, 2, 1));
		Assert.Equal(new[] { 164, 200 }, Map.getRoadRTYX(1, 1, 1, 2));
		Assert.Equal(new[] { 200, 236 }, Map.getRoadNextRYX(1, 2, 0));
		Assert.Equal(new[] { 36, 0 }, Map.getRoadNext(0, -1));
		Assert.Equal(new byte[] { 1, 1, 1, 0, 1, 0 }, new[] { Map.isHouse(2, 0), Map.isOffice(2, 1),
			Map.isRoad(1, 2), Map.isRoad(-1, 0), Map.isRoadCross(22), Map.isRoadCross(12) });
	}

	[Fact]
	public void CrossingsFindQuickestChainsAndViaLists()
	{
		layStreet();
		Assert.Equal(2, Crossing.searchIndex(1, 5));
		// Crossing 1 at (1, 3) looking left (d4 2) meets crossing 0 two cells away at time 4;
		// crossing 0 looking up meets only a dead-end side road, so -1.
		Assert.Equal(new[] { 0, 4, -1 }, new[] { Crossing.getNI(1, 2), Crossing.getNT(1, 2), Crossing.getNI(0, 3) });
		Assert.Equal(new[] { 13, 0, 1, 2, 3 }, Crossing.getTimeNeed(0, 3));
		// Dead ends lead nowhere, not to crossing 0.
		Assert.Equal(new[] { 13, 3, 2, 1, 0 }, Crossing.getTimeNeed(3, 0));
		Crossing.setRoadCrossingAll();
		Assert.Equal(new[] { 1, 0 }, Map.getCrossingShortest(1, 2));
		// Time 9 comes first, then crossings 1, 2 and 3; the last 2 is d4 left, the side of
		// crossing 3 at (1, 7) that (1, 6) lies on.
		Assert.Equal(new[] { 9, 1, 2, 3, 2 }, Crossing.getViaList(1, 2, 1, 6));
		Assert.Equal(new[] { 164, 300 }, Crossing.getRoadNextRYX(1, 2, 1, 3));
		Assert.Equal(new[] { 164, 200 }, Crossing.getRoadNextRYX(1, 1, 1, 3));
	}

	[Fact]
	public void CrossingScanFollowsBends()
	{
		// Two crossings joined straight down and by a bent road on either side.
		lay(3, 3, 10, 14, 13,
			17, 17, 17,
			16, 20, 19);
		Assert.Equal(new[] { 1, 1, 1, -1 }, new[] { Crossing.getNI(0, 0), Crossing.getNI(0, 1), Crossing.getNI(0, 2), Crossing.getNI(0, 3) });
		Assert.Equal(new[] { 0, 0, 0 }, new[] { Crossing.getNI(1, 0), Crossing.getNI(1, 2), Crossing.getNI(1, 3) });
		// Times are twice the distance between the crossings, whatever way the road goes.
		Assert.Equal(new[] { 4, 4 }, new[] { Crossing.getNT(0, 0), Crossing.getNT(1, 2) });
		// A single link is too short a chain.
		Assert.Null(Crossing.getTimeNeed(0, 1));
	}

	[Fact]
	public void CrossingsCutApartHaveNoChain()
	{
		layStreet();
		// Index 9 + 4 is street cell (1, 4), between crossings 1 and 2; setting it to 0 cuts the
		// street in two.
		Map.m_aTyp[9 + 4] = 0;
		// Adding a known crossing scans its roads again.
		Assert.Equal(1, Crossing.add(1, 3));
		Assert.Equal(2, Crossing.add(1, 5));
		Assert.Null(Crossing.getTimeNeed(0, 3));
		Assert.Null(Crossing.getViaList(1, 2, 1, 6));
	}

	[Fact]
	public void BlocksKeepStocksAndDestinations()
	{
		Sub.m_iBX = 2;
		// With two blocks per row, block (1, 1) is index 1 * 2 + 1 = 3, which is why getHIn(3)
		// sees the 20 that addHIn(1, 1) added.
		Block.init(4);
		Block.addHP(1, 1, 3);
		Block.addHIn(1, 1, 20);
		Assert.Equal(new[] { 3, 20, 28, 48, 0 }, new[] { Block.getHP(1, 1), Block.getHIn(3), Block.resHInRest(1, 1),
			Block.resHOutRest(3), Block.resOInRest(1, 1) });
		Assert.Equal(1, Block.isHouse(3));
		Block.setLandValue(3, 1);
		Block.orLandValue(3, 4);
		Assert.Equal(5, Block.getLandValue(3));
		Block.setDestinationH(3, 7);
		for (int i=0; i<7; ++i)
			Assert.Equal(-1, Block.getDestination(3, 0));
		Assert.Equal(7, Block.getDestination(3, 0));
		Block.eraseDestination(7);
		Assert.Equal(-1, Block.m_swaDH[3 * 8]);
	}

	[Fact]
	public void BlockRestoreDecaysToItsFloors()
	{
		Sub.m_iBX = 1;
		Block.init(2);
		Block.addHP(0, 0, 32);
		Block.addHIn(0, 0, 64);
		Block.addOOut(0, 5);
		Block.restore();
		// HIn 64 with HP 32 loses 1 + 2 + 1; In stocks rest at -1, Out stocks at 0.
		Assert.Equal(new[] { 60, 0, -1, 4 }, new[] { Block.getHIn(0), Block.getHOut(0), Block.getOIn(0), Block.getOOut(0) });
		Block.restore();
		Block.restore();
		Assert.Equal(new[] { -1, 0, -1, 0 }, new[] { Block.getHIn(1), Block.getHOut(1), Block.getOIn(1), Block.getOOut(1) });
	}

	[Fact]
	public void BuildingsAreFoundAndVisitedInTurn()
	{
		Building.resize(0);
		Building.m_ni = -1;
		Assert.Equal(new[] { 0, 1, 2 }, new[] { Building.add(1, 1, 24, 7), Building.add(1, 2, 36, 8), Building.add(2, 2, 25, 9) });
		Assert.Equal(36, Building.getType(1, 2));
		Building.remove(1);
		Assert.Equal(-1, Building.getType(1, 2));
		Assert.Equal(1, Building.add(3, 3, 40, 1));
		Assert.Equal(1, Building.searchIndex(3, 3));
		// Houses 0 (type 24) and 2 (type 25) come in turn, then the walk wraps back to 0; building
		// 1, now type 40, is what nextOffice finds.
		Assert.Equal(new[] { 0, 2, 0, 1 }, new[] { Building.nextHouse(), Building.nextHouse(), Building.nextHouse(), Building.nextOffice() });
	}

	[Fact]
	public void AntennasMoveAndChangeType()
	{
		Antenna.resize(0);
		Assert.Equal(0, Antenna.add(0, 0, 5, 6));
		Assert.Equal(1, Antenna.add(2, 1, 5, 6));
		// A taken place answers -1 minus the type found there.
		Assert.Equal(-3, Antenna.add(0, 1, 5, 6));
		Assert.Equal(0, Antenna.move(0, 5, 6, 0, 7, 7));
		Assert.Equal(-2, Antenna.move(1, 5, 6, 0, 0, 0));
		Assert.Equal(1, Antenna.setType(0, 3));
		Assert.Equal(3, Antenna.getType(0, 7, 7));
		Assert.Equal(1, Antenna.remove(new[] { 0, 7, 7 }));
		Assert.Equal(-1, Antenna.getType(0));
		Assert.Equal(0, Antenna.add(1, 0, 0, 0));
	}

	[Fact]
	public void RoadSegmentsAdvanceAndAreErased()
	{
		Road.resize(0);
		Assert.Equal(new[] { 0, 1, 2 }, new[] { Road.add(4, 1, 1, 0, 1), Road.add(5, 1, 1, 1, 0), Road.add(4, 3, 3, -1, 0) });
		Road.advance(0);
		// Segment 0 starts at (1, 1) with step (0, 1), so one advance moves it to (1, 2).
		Assert.Equal(new[] { 1, 2 }, new int[] { Road.m_my[0], Road.m_mx[0] });
		Road.erase(1, 1);
		Assert.Equal(new byte[] { 1, 0, 1 }, new[] { Road.isValid(0), Road.isValid(1), Road.isValid(2) });
		Road.removeStBuild(4);
		Assert.Equal(new byte[] { 0, 0 }, new[] { Road.isValid(0), Road.isValid(2) });
		Assert.Equal(0, Road.add(6, 0, 0, 0, 0));
	}

	[Fact]
	public void RoutesMoveAtTheirScheduledSpeed()
	{
		Map.init(1, 11);
		Map.m_aTyp[10] = 36;
		Route.m_max = 2;
		Route.init(Route.m_max);
		Route.m_timesc = 100000;
		int r = Route.add(0, 0, 0, 10);
		Assert.Equal(r, Route.add(0, 0, 0, 10));
		Assert.Equal(32, Route.getScheduledSpeed(r));
		Assert.Equal(new[] { 0, 31 }, Route.getRYX(r, 1000));
		Assert.Equal(36, Route.getType(r, 1));
		Assert.Equal(1, Route.add(0, 10, 0, 0));
		// Slots stop at m_max.
		Assert.Equal(-1, Route.add(0, 0, 0, 5));
		Route.remove(r);
		Assert.Equal(-1, Route.getType(r, 0));
		Assert.Equal(r, Route.add(0, 0, 0, 5));
	}

	[Fact]
	public void TransfersFreeOnlyRoutesNoOtherUses()
	{
		Route.init(0);
		Route.m_max = 4;
		Route.m_timesc = 100000;
		Transfer.resize(0);
		Transfer.m_max = 4;
		int r0 = Route.add(0, 0, 0, 4), r1 = Route.add(0, 4, 3, 4);
		int t0 = Transfer.add(1, 0, 0, 3, 4, r0, r1);
		int t1 = Transfer.add(2, 0, 4, 3, 4, new[] { r1 });
		int t2 = Transfer.add(3, 0, 0, 3, 4, new[] { 0x4000 });
		Assert.Equal(t0, Transfer.add(1, 0, 0, 3, 4, r0, r1));
		Assert.Equal(new[] { 2, 1, r1 }, new[] { Transfer.countRoute(t0), Transfer.countRoute(t1), Transfer.getRIEnd(t0) });
		Assert.Equal(new byte[] { 1, 0, 0, 1 }, new[] { Transfer.isWalk(t0), Transfer.isWalk(t1), Transfer.isTrain(t0), Transfer.isTrain(t2) });
		// t0 held r0 and r1; r0 has no other user and goes, while r1 stays valid because t1 still
		// uses it, until t1 is deleted too.
		Transfer.del(t0);
		Assert.Equal(new byte[] { 0, 0, 1 }, new[] { Transfer.isValid(t0), Route.isValid(r0), Route.isValid(r1) });
		Transfer.del(t1);
		Assert.Equal(0, Route.isValid(r1));
	}

	[Fact]
	public void WaitingRideCountsPeople()
	{
		Traveler.m_swNP = new short[] { 2, 3, 5 };
		WaitingRide w = new WaitingRide();
		Assert.Equal(0, w.getNum());
		w.addTraveler(0);
		w.addTraveler(2);
		// Travelers 0 and 2 stand for 2 and 5 people, so 7; dropping the first leaves 5.
		Assert.Equal(7, w.getNum());
		w.delTraveler(0);
		Assert.Equal(5, w.getNum());
		// A freed slot is taken before the array grows.
		w.addTraveler(1);
		// Traveler 1, 3 people, takes the freed slot, so size stays 2 and the count is 5 + 3 = 8.
		Assert.Equal(new[] { 2, 8 }, new[] { w.size(), w.getNum() });
	}
}

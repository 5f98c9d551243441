/*
 * Checks the world's own behaviour each tick: the beast's choice of action, arches spawning units
 * and goods, the success panel when the evil arch falls, walls and roads joining their pieces with
 * neighbours, and tree placement. PutBeast starts the game and places the beast; the tests expect
 * a wall two hexes off to be mauled in place, a unit two hexes off to be reached and mauled,
 * otherwise a structure that is not native, and otherwise a step to a random neighbour.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests : SceneTest {

	void PutBeast (int q, int r) {
		player.Do("start");
		scene.hexSpace.MoveHexObject(scene.beast, new Vector2(q, r));
	}

	[Fact]
	public void ABeastMaulsAWallTwoHexesOffFirst () {
		PutBeast(-2, -1);
		Tick();
		Assert.Equal(40, scene.walls[0].structure);
		Assert.Equal(new Vector2(-2, -1), scene.beast.hexPos);
		// Hunger took its one reserve: the produce tick refills it from 0.
		Assert.Equal(1, scene.beast.foodReserves);
	}

	[Fact]
	public void ABeastMovesOntoAUnitTwoHexesOffAndMaulsIt () {
		PutBeast(4, 0);
		int road = scene.roads[0].structure;
		Tick();
		Assert.Equal(new Vector2(2, 0), scene.beast.hexPos);
		// Moving onto the unit's hex and mauling it leaves the unit at 75 health and the beast at
		// 2 reserves, while the road is untouched.
		Assert.Equal(75, scene.exiles[2].health);
		Assert.Equal(2, scene.beast.foodReserves);
		Assert.Equal(road, scene.roads[0].structure);
	}

	[Fact]
	public void ABeastWithNoUnitNearMaulsAStructureThatIsNotNative () {
		PutBeast(4, 2);
		Tick();
		Assert.Equal(new Vector2(3, 2), scene.beast.hexPos);
		Assert.Equal(10, scene.roads[1].structure);
	}

	[Fact]
	public void ABeastWithNothingNearWandersToAnyOfTheSixNeighbours () {
		PutBeast(0, 40);
		BeastAI beast = scene.beast.GetComponent<BeastAI>();
		HashSet<Vector2> steps = new HashSet<Vector2>();
		// Steps are random, so 60 direct calls are run; every offset must be one hex long, and all
		// six must turn up.
		for(int i = 0; i < 60; i++) {
			Vector2 from = scene.beast.hexPos;
			beast.OnTickConsume();
			Assert.Equal(1, HexGrid.GetAxialDistance(from, scene.beast.hexPos));
			steps.Add(scene.beast.hexPos - from);
		}
		Assert.Equal(6, steps.Count);
	}

	[Fact]
	public void ArchesSpawnExilesAndCratesOnTheirTicks () {
		player.Do("start");
		Calm();
		List<HexObject> atHome = scene.hexSpace.GetHexObjects(new Vector2(1, 1));
		// Before any test tick the home arch at (1, 1) has already sent one exile unit and one
		// crate, and (10, -3) holds one beast.
		Assert.Single(atHome, h => h.name == "Exiles" && h.GetComponent<UnitControl>());
		Assert.Single(atHome, h => h.type == HexObjectType.Goods);
		Assert.Contains(scene.homeArch.turnLog, l => l.text == "New exiles have arrived!");
		Assert.Single(scene.hexSpace.GetHexObjects(new Vector2(10, -3)), h => h.GetComponent<BeastAI>());
		Tick();
		Tick();
		// Two ticks later the home hex holds three objects, and a third tick brings a second
		// crate.
		Assert.Equal(3, scene.hexSpace.GetHexObjects(new Vector2(1, 1)).Count);
		Tick();
		Assert.Equal(2, scene.hexSpace.GetHexObjects(new Vector2(1, 1)).Count(h => h.type == HexObjectType.Goods));
	}

	[Fact]
	public void DestroyingTheEvilArchShowsTheSuccessPanel () {
		player.Do("start");
		scene.evilArch.structure = 0;
		Tick();
		Assert.False(scene.evilArch);
		Assert.True(scene.successPanel.activeSelf);
	}

	[Fact]
	public void WallsSideBySideJoinOnBothSides () {
		WallLogic left = scene.walls[0].GetComponent<WallLogic>(), right = scene.walls[1].GetComponent<WallLogic>();
		// The right wall is neighbour 0 of the left one, which was placed first and refreshed.
		Assert.False(left.topRightOuter.gameObject.activeSelf || left.topRightInner.gameObject.activeSelf);
		Assert.True(left.topOuter.gameObject.activeSelf && left.bottomLeftOuter.gameObject.activeSelf);
		Assert.False(right.bottomLeftOuter.gameObject.activeSelf);
		Assert.True(right.bottomLeftExtendLeft.activeSelf && right.bottomLeftExtendRight.activeSelf);
		Assert.False(right.bottomExtendLeft.activeSelf);
		Assert.True(left.wallUpdated && right.wallUpdated);
	}

	[Fact]
	public void RoadsJoinTheirBottomPiecesAndEachNeighbourRefreshes () {
		RoadLogic lower = scene.roads[0].GetComponent<RoadLogic>(), upper = scene.roads[1].GetComponent<RoadLogic>();
		Assert.True(upper.bottom.activeSelf);
		Assert.False(lower.bottom.activeSelf || lower.bottomLeft.activeSelf || lower.bottomRight.activeSelf);
		// A clone of the first road placed at (2, 2) joins within one frame, and the upper road
		// refreshes its bottom-left piece in response.
		HexObject road = NGUITools.AddChild(scene.map, scene.roads[0].gameObject).GetComponent<HexObject>();
		road.hexPos = new Vector2(2, 2);
		player.Wait(Player.frameTime);
		Assert.True(road.GetComponent<RoadLogic>().bottomRight.activeSelf);
		Assert.True(upper.bottomLeft.activeSelf && upper.bottom.activeSelf);
	}

	[Fact]
	public void TreesGrowOnceOnTriedHexesThatHoldNothing () {
		List<HexObject> trees = scene.hexSpace.objects.Where(h => h.name == "Weird tree").ToList();
		Assert.InRange(trees.Count, 1, 150);
		Assert.All(trees, t => Assert.Single(scene.hexSpace.GetHexObjects(t.hexPos)));
		player.Wait(1f);
		// No further trees grow later, and a fresh scene puts them on the same hexes in the same
		// order.
		Assert.Equal(trees.Count, scene.hexSpace.objects.Count(h => h.name == "Weird tree"));
		EngineHost.Unload();
		GameScene again = new GameScene();
		new Player(again).Wait(Player.frameTime);
		Assert.Equal(trees.Select(t => t.hexPos), again.hexSpace.objects.Where(h => h.name == "Weird tree").Select(t => t.hexPos));
	}
}

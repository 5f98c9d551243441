/*
 * Checks per-tick upkeep and removal on the scene's units, mostly with the beast taken off by
 * Calm: food, health and madness changes, an exile with too much madness swapping UnitControl for
 * BeastAI, dead objects leaving HexSpace and the selection, the beast's delayed death, and a
 * worked pile that runs out releasing its worker.
 */
using UnityEngine;
using Xunit;

public class UnitTests : SceneTest {

	[Fact]
	public void UpkeepEatsFoodHealsAndMaddens () {
		player.Do("start");
		Calm();
		HexObject fed = scene.exiles[0], hungry = scene.exiles[1];
		Assert.Equal(9, scene.foodStuffs.amount);
		fed.health = 50;
		hungry.health = 50;
		hungry.foodReserves = 0;
		Tick();
		// With reserves the exile gains 10 health and ends at 10 madness and 20 reserves while the
		// pile falls from 9 to 8; with none it loses 10 health and ends at 15 madness.
		Assert.Equal(new[] { 60, 10, 20 }, new[] { fed.health, fed.rebellion, fed.foodReserves });
		Assert.Equal(8, scene.foodStuffs.amount);
		Assert.Equal(new[] { 40, 15, 0 }, new[] { hungry.health, hungry.rebellion, hungry.foodReserves });
	}

	[Fact]
	public void PastHundredMadnessExilesGoCrazy () {
		player.Do("start");
		Calm();
		HexObject exile = scene.exiles[1];
		exile.SetRole(RoleType.Guards, null);
		exile.rebellion = 96;
		Tick();
		Assert.Equal("Crazed Exiles", exile.name);
		Assert.Equal(RoleType.Nothing, exile.role);
		Assert.Null(exile.GetComponent<UnitControl>());
		Assert.NotNull(exile.GetComponent<BeastAI>());
		Assert.Equal(Color.red, exile.visual.GetComponent<MeshRenderer>().material.color);
	}

	[Fact]
	public void DeadThingsLeaveHexSpaceAndTheSelection () {
		player.Do("start");
		player.Do("click 1 0");
		HexObject exile = scene.exiles[1];
		exile.health = -50;
		scene.rawMaterials.amount = 0;
		scene.walls[0].structure = 0;
		Tick();
		// A destroyed Unity object compares as false, so negative health, zero amount and zero
		// structure each lead to removal.
		Assert.False(exile || scene.rawMaterials || scene.walls[0]);
		Assert.DoesNotContain(exile, scene.hexSpace.objects);
		Assert.DoesNotContain(exile, scene.hexSpace.GetHexObjects(new Vector2(1, 0)));
		Assert.Null(scene.unitViewer.selected);
	}

	[Fact]
	public void ABeastDiesOnlyAfterItsDeathScream () {
		player.Do("start");
		scene.beast.health = -50;
		Tick();
		// The beast still exists 1.3 seconds after its fatal tick and is gone 0.3 seconds later.
		player.Wait(1.3f);
		Assert.True(scene.beast);
		player.Wait(0.3f);
		Assert.False(scene.beast);
		Assert.DoesNotContain(scene.beast, scene.hexSpace.objects);
	}

	[Fact]
	public void AWorkedPileThatRunsOutFreesItsWorker () {
		player.Do("start");
		Calm();
		HexObject exile = scene.exiles[0];
		exile.SetRole(RoleType.Haulers, scene.foodStuffs);
		scene.foodStuffs.amount = 0;
		Tick();
		Assert.False(scene.foodStuffs);
		Assert.Equal(RoleType.Nothing, exile.role);
		Assert.Null(exile.roleHexObject);
	}
}

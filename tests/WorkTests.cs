/*
 * Drives roles through player commands: select a unit by clicking its hex, open the roles list,
 * pick an entry by index and act, then check farming, guarding and guard attacks. GuardWithArrow
 * leaves the exile at (1, 0) as a guard with its attack arrow out and returns that arrow; Single
 * fails the test unless there is exactly one.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class WorkTests : SceneTest {

	AttackArrow GuardWithArrow () {
		player.Do("start");
		Calm();
		player.Do("click 1 0");
		player.Do("roles");
		player.Do("pick 5");
		player.Do("act");
		return scene.map.GetComponentsInChildren<AttackArrow>().Single();
	}

	Color Marker (AttackArrow arrow) {
		// The target mark's tint shows whether the pointed hex can be attacked: red within reach,
		// grey beyond.
		return arrow.targetMark.GetComponent<MeshRenderer>().material.GetColor("_TintColor");
	}

	[Fact]
	public void FarmersGrowFoodStuffsOnTheirHex () {
		player.Do("start");
		Calm();
		player.Do("click 1 0");
		player.Do("roles");
		player.Do("pick 3");
		Assert.Equal(RoleType.Farmers, scene.exiles[1].role);
		Tick();
		HexObject pile = scene.hexSpace.GetHexObjects(new Vector2(1, 0)).Single(h => h.goodsType == GoodsType.FoodStuffs);
		Assert.Equal("FoodStuffs", pile.name);
		// The first tick makes a pile of 5, and the second keeps that same pile rather than making
		// another.
		Assert.Equal(5, pile.amount);
		Assert.Single(scene.hexSpace.objects, pile);
		Tick();
		Assert.Same(pile, scene.hexSpace.GetHexObjects(new Vector2(1, 0)).Single(h => h.goodsType == GoodsType.FoodStuffs));
	}

	[Fact]
	public void GuardsTakeUpToThreeMadnessFromUnitsWithinOneHex () {
		player.Do("start");
		Calm();
		scene.exiles[1].SetRole(RoleType.Guards, null);
		scene.exiles[0].rebellion = 10;
		scene.exiles[1].rebellion = -4;
		Tick();
		// Each tick adds 5 before the guard takes 3; madness never goes below 0.
		Assert.Equal(12, scene.exiles[0].rebellion);
		Assert.Equal(0, scene.exiles[1].rebellion);
	}

	[Fact]
	public void GuardsAttackAUnitWithinOneHexForOneMove () {
		AttackArrow arrow = GuardWithArrow();
		Assert.Same(scene.exiles[1], arrow.originObj);
		Assert.Equal(Color.red, Marker(arrow));
		player.Do("click 2 0");
		// The target drops to 60 while the attacker keeps its health and spends one of its 2
		// moves.
		Assert.Equal(60, scene.exiles[2].health);
		Assert.Equal(100, scene.exiles[1].health);
		Assert.Equal(1f, scene.exiles[1].moves);
		Assert.False(arrow);
	}

	[Fact]
	public void AnAttackOnTheSameHexTakesTenBackAndStructuresLoseStructure () {
		AttackArrow arrow = GuardWithArrow();
		HexObject target = scene.exiles[0];
		scene.hexSpace.MoveHexObject(target, new Vector2(1, 0));
		target.OnPointerEnter(new PointerEventData { worldPosition = target.transform.position });
		// Holding the button for one frame after the hover is the click on a target sharing the
		// attacker's hex.
		Input.SetMouseButton(0, true);
		player.Wait(Player.frameTime);
		Input.SetMouseButton(0, false);
		Assert.Equal(60, target.health);
		Assert.Equal(90, scene.exiles[1].health);
		scene.hexSpace.MoveHexObject(scene.exiles[1], new Vector2(1, -1));
		player.Do("click 1 -1");
		player.Do("act");
		player.Do("click 1 -2");
		// The guard, moved beside the wall and acting again, spends its last move on it.
		Assert.Equal(10, scene.walls[1].structure);
		Assert.Equal(0f, scene.exiles[1].moves);
	}

	[Fact]
	public void AClickBeyondOneHexAttacksNothingAndTheMarkerIsGrey () {
		AttackArrow arrow = GuardWithArrow();
		player.Do("click 10 -3");
		Assert.Equal(80, scene.evilArch.structure);
		Assert.Equal(2f, scene.exiles[1].moves);
		Assert.True(arrow);
		Assert.Equal(Color.grey, Marker(arrow));
	}

	[Fact]
	public void WithNoMoveLeftTheArrowSaysSoAndGoes () {
		AttackArrow arrow = GuardWithArrow();
		scene.exiles[1].moves = 0;
		player.Wait(Player.frameTime);
		Assert.False(arrow);
		Assert.Equal("No actions left", scene.exiles[1].turnLog.Last().text);
	}
}

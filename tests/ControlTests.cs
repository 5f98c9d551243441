/*
 * Tests for unit control. Drags call UnitControl's pointer handlers directly or go through
 * player.Do text commands, which take axial hex coordinates. The tests check the move arrow, hex
 * positions and the moves left, the unit viewer's selection and hover, and roles picked from the
 * role list and then acted on.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class ControlTests : SceneTest {

	/// <summary>
	/// A pointer event at the world centre of axial hex (q, r).
	/// </summary>
	PointerEventData At (int q, int r) {
		return new PointerEventData { worldPosition = HexGrid.AxialToWorld(new Vector2(q, r)) };
	}

	[Fact]
	public void ADragOntoANeighbourTurnsTheArrowAndMovesTheUnitOneHex () {
		player.Do("start");
		HexObject exile = scene.exiles[0];
		UnitControl unit = exile.GetComponent<UnitControl>();
		unit.OnBeginDrag(At(0, 0));
		Assert.True(unit.moveArrow.circle.activeSelf);
		Assert.False(unit.moveArrow.arrow.activeSelf);
		unit.OnDrag(At(0, -1));
		Assert.True(unit.moveArrow.arrow.activeSelf);
		Assert.False(unit.moveArrow.cross.activeSelf);
		// Neighbour 2 turns the arrow 2 * 60 - 30 = 90 degrees.
		Near(Vector3.right, unit.moveArrow.rotator.transform.rotation * Vector3.forward);
		MoveArrow moveArrow = unit.moveArrow;
		unit.OnEndDrag(At(0, -1));
		// Destroy only takes effect at the end of a frame, so the test waits one frame before
		// checking that the arrow is gone.
		player.Wait(Player.frameTime);
		Assert.False(moveArrow);
		Assert.Equal(new Vector2(0, -1), exile.hexPos);
		Near(HexGrid.AxialToWorld(new Vector2(0, -1)), exile.transform.position);
		// One hex step uses one move: the unit starts with 2 and has 1 left.
		Assert.Equal(1f, exile.moves);
	}

	[Fact]
	public void WithNoMoveLeftTheCrossShowsAndTheUnitStaysUntilMovesRefill () {
		player.Do("start");
		HexObject exile = scene.exiles[0];
		exile.moves = 0;
		UnitControl unit = exile.GetComponent<UnitControl>();
		unit.OnBeginDrag(At(0, 0));
		unit.OnDrag(At(1, -1));
		Assert.True(unit.moveArrow.cross.activeSelf);
		unit.OnEndDrag(At(1, -1));
		Assert.Equal(Vector2.zero, exile.hexPos);
		// The release did not move the unit, and one tick refills its moves to 2.
		Tick();
		Assert.Equal(2f, exile.moves);
	}

	[Fact]
	public void ADragReleasedBeyondTheNeighboursMovesNothing () {
		player.Do("start");
		// Hex (0, -2) is two steps away, so the unit stays put and keeps both moves.
		player.Do("drag 0 0 0 -2");
		Assert.Equal(Vector2.zero, scene.exiles[0].hexPos);
		Assert.Equal(2f, scene.exiles[0].moves);
		// The reply is "No unit" when no unit is at the start hex. A drag with only two numbers is
		// rejected as an unknown command.
		Assert.StartsWith("No unit", player.Do("drag 0 20 0 21"));
		Assert.StartsWith("Unknown command", player.Do("drag 0 0"));
	}

	[Fact]
	public void AClickSelectsAndTheViewerStaysCurrentWhileHoverFollowsThePointer () {
		player.Do("start");
		Calm();
		player.Do("click 1 0");
		HexObject exile = scene.exiles[1];
		Assert.Same(exile, scene.unitViewer.selected);
		// Health is shown as current/max. After TriggerHexObjectUpdated the viewer shows 70/100
		// without a new click.
		Assert.Equal("100/100", scene.unitViewer.health.text);
		Assert.Equal("Role action", scene.unitViewer.button1.text);
		Assert.Same(exile.gameObject, scene.unitViewer.hover);
		Assert.Equal(new Vector2(1, 0), scene.unitViewer.hoverHexPos);
		exile.health = 70;
		exile.TriggerHexObjectUpdated();
		Assert.Equal("70/100", scene.unitViewer.health.text);
		// Clicking an empty hex clears the hover target but keeps the selection.
		player.Do("click 0 20");
		Assert.Null(scene.unitViewer.hover);
		Assert.Null(scene.unitViewer.hoverHexObject);
		Assert.NotNull(scene.unitViewer.hoverEvent);
		Assert.Same(exile, scene.unitViewer.selected);
	}

	[Fact]
	public void PickingARoleSetsItHidesTheListAndHauledGoodsFollow () {
		player.Do("start");
		Calm();
		player.Do("click 0 0");
		player.Do("roles");
		Assert.True(scene.roleList.activeSelf);
		RolePick[] picks = scene.roleSelectScroll.GetComponentsInChildren<RolePick>();
		Assert.Equal(new[] { "Nothing", "Builders", "Haulers", "Haulers", "Farmers", "Miners", "Guards" }, picks.Select(p => p.role.text));
		Assert.Equal(new[] { "Wall kit", "3" }, new[] { picks[1].itemText.text, picks[1].amountText.text });
		// Picks are 1-based: pick 2 is Builders, pick 3 is the Haulers entry for the food pile,
		// and pick 4 is the Haulers entry for the wall kit.
		player.Do("pick 3");
		HexObject exile = scene.exiles[0];
		Assert.False(scene.roleList.activeSelf);
		Assert.Equal(RoleType.Haulers, exile.role);
		Assert.Same(scene.foodStuffs, exile.roleHexObject);
		Assert.Same(exile, scene.foodStuffs.workedBy);
		// The hauled pile's visual is hidden, and the pile travels to the exile's new hex.
		Assert.False(scene.foodStuffs.visual.activeSelf);
		player.Do("drag 0 0 0 -1");
		Assert.Equal(new Vector2(0, -1), scene.foodStuffs.hexPos);
	}

	[Fact]
	public void ANewRoleFreesTheOldPileAndAPickWithoutSelectionDoesNothing () {
		player.Do("start");
		Calm();
		player.Do("click 0 0");
		player.Do("roles");
		player.Do("pick 3");
		player.Do("roles");
		player.Do("pick 4");
		Assert.Same(scene.wallKit, scene.exiles[0].roleHexObject);
		Assert.Null(scene.foodStuffs.workedBy);
		Assert.True(scene.foodStuffs.visual.activeSelf);
		player.Do("roles");
		scene.unitViewer.SetHexObject(null);
		// With nothing selected, choosing row 0 leaves the list open and the role as it was.
		scene.roleSelectScroll.GetComponentsInChildren<RolePick>()[0].SelectRole();
		Assert.True(scene.roleList.activeSelf);
		Assert.Equal(RoleType.Haulers, scene.exiles[0].role);
	}

	[Fact]
	public void AWorkedStructureLeftBehindEndsTheRole () {
		player.Do("start");
		Calm();
		HexObject exile = scene.exiles[1];
		exile.SetRole(RoleType.Miners, scene.homeArch);
		player.Do("drag 1 0 1 -1");
		Assert.Equal(RoleType.Nothing, exile.role);
		Assert.Null(scene.homeArch.workedBy);
		// The exile moves from (1, 0) to (1, -1), away from the structure at (1, 1), and this ends
		// the mining role.
		Assert.Equal(new Vector2(1, 1), scene.homeArch.hexPos);
	}

	[Fact]
	public void BuildersBuildTheirKitsPrefabAndHaulersDropTheirLoad () {
		player.Do("start");
		Calm();
		player.Do("click 0 0");
		player.Do("roles");
		player.Do("pick 2");
		player.Do("act");
		// Acting as Builders places exactly one Wall with WallLogic on the exile's hex. It takes
		// one kit (3 to 2) and one move (2 to 1).
		Assert.Single(scene.hexSpace.GetHexObjects(Vector2.zero), h => h.name == "Wall" && h.GetComponent<WallLogic>());
		Assert.Equal(2, scene.wallKit.amount);
		Assert.Equal(1f, scene.exiles[0].moves);
		player.Do("roles");
		player.Do("pick 3");
		player.Do("act");
		// Acting as Haulers drops the load: the role returns to Nothing and the pile is freed.
		Assert.Equal(RoleType.Nothing, scene.exiles[0].role);
		Assert.Null(scene.foodStuffs.workedBy);
	}
}

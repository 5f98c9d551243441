/*
 * Checks the HexGrid helpers mostly against one another rather than against fixed numbers:
 * coordinate conversions must round-trip, rotation indices wrap in sixths, neighbour, range, ring,
 * spiral and arc sets must have the expected sizes and distances, and rounding and lines must land
 * on whole hexes. A change to one conversion therefore tends to show up as a disagreement in
 * several asserts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class HexGridTests {

	/// <summary>
	/// A fixed sample hex; its cube form (3, -2, -1) sums to zero, as the conversions below expect.
	/// </summary>
	static readonly Vector2 hex = new Vector2(3, -2);

	[Fact]
	public void AxialCubeOffsetAndWorldConversionsAgree () {
		Assert.Equal(hex, HexGrid.WorldToAxialRounded(HexGrid.AxialToWorld(hex) + new Vector3(0.5f, 0, -0.4f)));
		Assert.Equal(new Vector3(3, -2, -1), HexGrid.AxialToCube(hex));
		Assert.Equal(hex, HexGrid.CubeToAxial(HexGrid.AxialToCube(hex)));
		Assert.Equal(HexGrid.AxialToWorld(hex), HexGrid.CubeToWorld(HexGrid.AxialToCube(hex)));
		Assert.Equal(HexGrid.AxialToWorldLocal(hex) + HexGrid.hexWorldOffset, HexGrid.AxialToWorld(hex));
		Assert.Equal(new Vector3(1.5f * HexGrid.hexWidth, 0, 0.75f * HexGrid.hexHeight), HexGrid.OffsetToWorld(new Vector2(1, 1)));
		Assert.Equal(new Vector2(1, -1), HexGrid.CubeDirectionToAxial(new Vector3(0, 0, 1)));
	}

	[Fact]
	public void RotationsStepBySixthsAndWrap () {
		// Rotation -1 wraps to 5, so negative indices are taken modulo six.
		Assert.Equal(HexGrid.RotationToAxial(5), HexGrid.RotationToAxial(-1));
		Assert.Equal(HexGrid.AxialNeighbors(Vector2.zero), Enumerable.Range(0, 6).Select(HexGrid.RotationToAxial));
		Assert.Equal(210f, HexGrid.RotationToAngle(2));
		Assert.Equal(2, HexGrid.AngleToRotation(210));
		Vector3 direction = HexGrid.AxialToCubeDirection(new Vector2(2, -1));
		// Three sixths is a half turn, which negates the direction.
		Assert.Equal(direction * -1, HexGrid.RotateCubeDirection(direction, 3));
		Assert.Equal(direction, HexGrid.RotateCubeDirection(HexGrid.RotateCubeDirection(direction, 4), 2));
		// 6 * 7 = 42 sixths is seven whole turns and leaves the hex in place; a half turn about
		// (2, -1) takes offset (1, 0) to (-1, 0), so (3, -1) lands on (1, -1).
		Assert.Equal(new[] { new Vector2(3, -1) }, HexGrid.RotateAxialHexes(new[] { new Vector2(3, -1) }.ToList(), new Vector2(2, -1), 6 * 7));
		Assert.Equal(new[] { new Vector2(1, -1) }, HexGrid.RotateAxialHexes(new[] { new Vector2(3, -1) }.ToList(), new Vector2(2, -1), 3));
		Assert.Equal(1, HexGrid.CubeDirectionToRotation(new Vector3(0, -1, 1)));
		// Between rotation 0 (counted as 6) and 5 each component weighs in; no direction gives 0.
		Assert.Equal(5.5f, HexGrid.CubeDirectionToRotationAverage(new Vector3(1, 1, 0)));
		Assert.Equal(0f, HexGrid.CubeDirectionToRotationAverage(Vector3.zero));
	}

	[Fact]
	public void NeighboursRangeRingAndSpiralCoverTheirDistances () {
		Assert.All(HexGrid.AxialNeighbors(hex), n => Assert.Equal(1, HexGrid.GetAxialDistance(hex, n)));
		// 19 = 1 centre + 6 at distance 1 + 12 at distance 2.
		Assert.Equal(19, HexGrid.AxialRange(hex, 2).Distinct().Count());
		Assert.All(HexGrid.AxialRange(hex, 2), h => Assert.InRange(HexGrid.GetAxialDistance(hex, h), 0, 2));
		Assert.Equal(12, HexGrid.AxialRing(hex, 2, 1).Distinct().Count(h => HexGrid.GetAxialDistance(hex, h) == 2));
		// The spiral takes the centre, then each ring out to and with totalRadius.
		Assert.Equal(HexGrid.AxialRange(hex, 2).OrderBy(h => h.x).ThenBy(h => h.y), HexGrid.AxialRangeSpiral(hex, 2, 0).OrderBy(h => h.x).ThenBy(h => h.y));
		Assert.Equal(hex, HexGrid.AxialRangeSpiral(hex, 2, 0)[0]);
		// A ring of radius 0 yields nothing, so appending the centre leaves just the centre.
		Assert.Equal(new[] { hex }, HexGrid.AxialRing(hex, 0, 0).Append(hex));
	}

	[Fact]
	public void AnArcWidensByHalfItsAngleEachSideOfItsCentreLine () {
		var arc = HexGrid.AxialRangeArc(hex, 2, 0, 120);
		Assert.Equal(9, arc.Distinct().Count());
		Assert.Contains(hex + HexGrid.RotationToAxial(0) * 2, arc);
		Assert.All(arc, h => Assert.InRange(HexGrid.GetAxialDistance(hex, h), 0, 2));
		Assert.Equal(3, HexGrid.AxialRangeArc(hex, 2, 0, 0).Count);
	}

	[Fact]
	public void RoundingDistanceAndLines () {
		// Axial (0.6, 0.2) is cube (0.6, 0.2, -0.8), which rounds to (1, 0, -1) with a zero sum,
		// so axial (1, 0).
		Assert.Equal(new Vector2(1, 0), HexGrid.RoundAxialPos(new Vector2(0.6f, 0.2f)));
		// Rounding each part gives (1, 0, 0), which sums to 1; y has the largest error, 0.45, so
		// it is reset to -x - z = -1, giving (1, -1, 0).
		Assert.Equal(new Vector3(1, -1, 0), HexGrid.RoundCubePos(new Vector3(0.6f, -0.45f, -0.15f)));
		// From (-1, 2) to (3, -2) the cube differences are 4, -4 and 0, and the distance is the
		// largest absolute one, 4.
		Assert.Equal(4, HexGrid.GetAxialDistance(new Vector2(-1, 2), hex));
		Assert.Equal(4, HexGrid.GetCubeDistance(HexGrid.AxialToCube(new Vector2(-1, 2)), HexGrid.AxialToCube(hex)));
		var line = HexGrid.GetAxialLineSplit(new Vector2(-1, 2), hex);
		// A line over distance 4 holds 5 hexes, both ends included, and each consecutive pair is
		// one step apart.
		Assert.Equal(5, line.Count);
		Assert.Equal(new[] { new Vector2(-1, 2), hex }, new[] { line[0], line[4] });
		Assert.All(line.Skip(1).Zip(line), p => Assert.Equal(1, HexGrid.GetAxialDistance(p.First, p.Second)));
		Assert.Equal(new[] { hex }, HexGrid.GetAxialLineSplit(hex, hex));
		Assert.Equal(2, HexGrid.SplitCubeDirectionsToLine(new Vector3(2, -1, 0)).Count);
	}
}

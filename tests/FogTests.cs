/*
 * Tests for the fog of war. They check that the fog mesh leaves a hole over what the actors can
 * see, that objects are sorted into the Vision and NoVision layers, that HUD items are hidden in
 * fog, and how losing actors removes vision. At the end the loss screen shows and the hex ticks
 * stop.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class FogTests : SceneTest {

	// Whether a fog triangle covers the hex's centre, in the fog mesh's own space.
	bool Fogged (int q, int r) {
		Mesh mesh = scene.fog.targetMesh.mesh;
		Vector3 p = HexGrid.AxialToWorldLocal(new Vector2(q, r));
		for(int i = 0; i < mesh.triangles.Length; i += 3) {
			Vector3 a = mesh.vertices[mesh.triangles[i]], b = mesh.vertices[mesh.triangles[i + 1]], c = mesh.vertices[mesh.triangles[i + 2]];
			float d1 = Side(p, a, b), d2 = Side(p, b, c), d3 = Side(p, c, a);
			// The three cross products are taken in the x–z plane. The point counts as covered
			// when none is negative or none is positive, so a point on an edge counts and the
			// triangle's winding does not matter.
			if(!((d1 < 0 || d2 < 0 || d3 < 0) && (d1 > 0 || d2 > 0 || d3 > 0))) return true;
		}
		return false;
	}

	static float Side (Vector3 p, Vector3 a, Vector3 b) {
		return (p.x - b.x) * (a.z - b.z) - (a.x - b.x) * (p.z - b.z);
	}

	[Fact]
	public void TheFogHasAHoleOverTheActorsVisionAndSortsObjectsIntoLayers () {
		player.Do("start");
		Assert.False(Fogged(2, 0) || Fogged(2, 2));
		Assert.True(Fogged(2, -4) && Fogged(10, -3));
		Assert.Equal(LayerMask.NameToLayer("Vision"), scene.exiles[0].gameObject.layer);
		Assert.Equal(LayerMask.NameToLayer("Vision"), scene.exiles[0].visual.layer);
		Assert.Equal(LayerMask.NameToLayer("NoVision"), scene.evilArch.gameObject.layer);
		// A HUD item on a fogged hex is switched off, and one in sight stays on.
		Assert.False(scene.hudView.hexHudItems[new Vector2(10, -3)].gameObject.activeSelf);
		Assert.True(scene.hudView.hexHudItems[new Vector2(1, 0)].gameObject.activeSelf);
	}

	[Fact]
	public void NewExilesBecomeActorsAndCrazedOnesSeeNoMore () {
		player.Do("start");
		Calm();
		Assert.Contains(scene.hexSpace.GetHexObjects(new Vector2(1, 1)).Single(h => h.type == HexObjectType.Unit), scene.fog.actors);
		Assert.True(scene.fog.IsHexVisible(new Vector2(4, 0)));
		scene.exiles[2].rebellion = 100;
		Tick();
		// With rebellion set to 100, then a tick and a move, exile 2 stops being an actor, and hex
		// (4, 0) loses its vision and is fogged again.
		player.Do("drag 0 0 0 -1");
		Assert.DoesNotContain(scene.exiles[2], scene.fog.actors);
		Assert.False(scene.fog.IsHexVisible(new Vector2(4, 0)));
		Assert.True(Fogged(4, 0));
	}

	[Fact]
	public void LosingTheLastActorShowsTheLossScreenAndStopsTheTicks () {
		player.Do("start");
		foreach(HexObject actor in scene.fog.actors.ToList()) {
			Object.Destroy(actor.gameObject);
		}
		// Destroy only queues the objects until the end of a frame, so the test waits two frames
		// before checking.
		player.Wait(2 * Player.frameTime);
		Assert.Empty(scene.fog.actors);
		Assert.True(scene.lossScreen.activeSelf);
		Assert.False(scene.hexSpace.enabled);
		// With no actors left, even hex (1, 0) next to the start is fogged.
		Assert.True(Fogged(1, 0));
	}
}

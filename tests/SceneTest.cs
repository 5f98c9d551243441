using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh copy of the example's scene, after its first frame.
/// </summary>
public abstract class SceneTest {

	protected GameScene scene;
	protected Player player;

	protected SceneTest () {
		EngineHost.Unload();
		scene = new GameScene();
		player = new Player(scene);
		player.Wait(Player.frameTime);
	}

	// A tick as HexSpace runs it, then one frame for the destroys and starts it leaves.
	protected void Tick () {
		scene.hexSpace.DoTick();
		player.Wait(Player.frameTime);
	}

	// Takes the beast off the map, for tests that it would disturb.
	protected void Calm () {
		Object.Destroy(scene.beast.gameObject);
		player.Wait(Player.frameTime);
	}

	protected static void Near (Vector3 expected, Vector3 actual) {
		Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + ", got " + actual);
	}
}

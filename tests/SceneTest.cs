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
}

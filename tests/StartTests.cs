using UnityEngine;
using Xunit;

public class StartTests : SceneTest {

	[Fact]
	public void StartScreenHidesThePanelsUntilTheButton () {
		Assert.False(scene.topPanel.activeSelf);
		Assert.False(scene.hexSpace.enabled);
		player.Do("start");
		Assert.True(scene.topPanel.activeSelf && scene.ticker.activeSelf && scene.unitViewer.gameObject.activeSelf);
		Assert.True(scene.hexSpace.enabled);
		Assert.Equal(1, scene.hexSpace.tickNr);
		Assert.False(scene.startGame.gameObject.activeSelf);
	}
}

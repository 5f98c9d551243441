/*
 * Checks the start screen and the tick clock: the panels stay hidden and HexSpace disabled until
 * the start button, after which tickNr is already 1; later ticks come every tickTime, the ticker
 * shows the year and the resource panel shows totals.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartTests : SceneTest {

	[Fact]
	public void StartScreenHidesThePanelsUntilTheButton () {
		Assert.False(scene.topPanel.activeSelf || scene.ticker.activeSelf || scene.unitViewer.gameObject.activeSelf);
		Assert.False(scene.hexSpace.enabled);
		player.Do("start");
		Assert.True(scene.topPanel.activeSelf && scene.ticker.activeSelf && scene.unitViewer.gameObject.activeSelf);
		Assert.True(scene.hexSpace.enabled);
		Assert.Equal(1, scene.hexSpace.tickNr);
		Assert.False(scene.startGame.gameObject.activeSelf);
	}

	[Fact]
	public void TicksComeEveryTickTimeOnlyWhileEnabledAndShowTheYear () {
		player.Wait(6f);
		Assert.Equal(0, scene.hexSpace.tickNr);
		player.Do("start");
		Assert.Equal("Year 0", scene.ticker.GetComponent<Text>().text);
		player.Wait(scene.hexSpace.tickTime);
		Assert.Equal(2, scene.hexSpace.tickNr);
		// Tick 1 reads Year 0 and tick 2 Year 0.1, a tenth of a year per tick.
		Assert.Equal("Year 0.1", scene.ticker.GetComponent<Text>().text);
	}

	[Fact]
	public void ResourceTotalsCountPilesAndTheExilesReserves () {
		player.Do("start");
		// The first exile ate 11 of the 20 foodstuffs and kept 20; the others kept 9 each.
		Assert.Equal("47", scene.resources.foodStuffs.text);
		Assert.Equal("10", scene.resources.rawMaterials.text);
		Assert.Equal("5", scene.resources.weapons.text);
	}
}

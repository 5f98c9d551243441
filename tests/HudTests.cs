/*
 * Checks the HUD text kept per hex: an object's logged lines show as colour-tagged rich text
 * joined by newlines at that hex's world position, a line goes once its expire time passes or a
 * line from a later tick arrives, and a hex left with no lines loses its item.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HudTests : SceneTest {

	[Fact]
	public void EachHexShowsItsLinesInTheirColoursUntilExpireOrALaterTurn () {
		HexObject exile = scene.exiles[1];
		exile.AddLog("Stay", Color.red);
		exile.AddLog("Go", Color.white, 1f);
		scene.exiles[2].AddLog("Elsewhere", Color.green);
		Text item = scene.hudView.hexHudItems[new Vector2(1, 0)];
		Assert.Equal("<color=#FF0000FF>Stay</color>\n<color=#FFFFFFFF>Go</color>", item.text);
		Near(HexGrid.AxialToWorld(new Vector2(1, 0)), item.transform.position);
		// After 1.1 seconds only the line logged with a 1-second expiry is gone.
		player.Wait(1.1f);
		Assert.Equal("<color=#FF0000FF>Stay</color>", item.text);
		scene.hexSpace.tickNr = 1;
		exile.AddLog("Later", Color.green);
		Assert.Equal("<color=#00FF00FF>Later</color>", item.text);
		Assert.Equal("<color=#00FF00FF>Elsewhere</color>", scene.hudView.hexHudItems[new Vector2(2, 0)].text);
	}

	[Fact]
	public void AHexWhoseLinesAllExpireLosesItsItem () {
		scene.exiles[1].AddLog("Brief", Color.white, 0.5f);
		Text item = scene.hudView.hexHudItems[new Vector2(1, 0)];
		player.Wait(0.6f);
		Assert.False(item);
		Assert.Empty(scene.hudView.hexHudItems);
	}
}

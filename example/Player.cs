/*
 * Drives the game from typed lines. Each line is checked against a table of commands and argument
 * counts, then turned into pointer events, Input changes or component calls, and followed by
 * engine frames of frameTime seconds run through EngineHost.RunFrame. Screen then reports the
 * filled UI texts, the floating log for each hex and the hex objects on the Vision layer. The
 * pointer event and the hovered object carry over between lines, so a click remembers what the
 * pointer was over before.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Does the host's part: turns typed lines into the player's mouse actions, runs the frames that
/// takes, and tells what the screen shows.
/// </summary>
public class Player {

	/// <summary>
	/// Each frame the player runs moves Time on by this many seconds.
	/// </summary>
	public const float frameTime = 0.1f;

	public GameScene scene;
	PointerEventData pointer = new PointerEventData();
	HexObject hovered;

	static readonly Dictionary<string, int> argumentCounts = new Dictionary<string, int> {
		{ "start", 0 }, { "click", 2 }, { "drag", 4 }, { "roles", 0 }, { "pick", 1 },
		{ "act", 0 }, { "act2", 0 }, { "wait", 1 }, { "scroll", 1 }, { "pan", 4 }
	};

	public Player (GameScene scene) {
		this.scene = scene;
		// The mouse starts at the screen centre, (640, 360) at the 1280 by 720 size.
		// UnityEngine.Screen is written in full because Screen inside this class names its own
		// method.
		Input.mousePosition = new Vector3(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2, 0);
	}

	/// <summary>
	/// Runs the count of frames nearest to seconds divided by frameTime: 1 second gives 10 frames
	/// and 0.04 gives none.
	/// </summary>
	public void Wait (float seconds) {
		for(int i = 0; i < Mathf.RoundToInt(seconds / frameTime); i++) {
			EngineHost.RunFrame(frameTime);
		}
	}

	// Runs one typed line; returns what the screen shows, or a short message when the line is
	// not understood.
	public string Do (string line) {
		string[] w = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		// Each argument after the command is parsed as an invariant-culture float, and one that
		// fails becomes NaN, so "click 1 x" is rejected below.
		float[] n = w.Skip(1).Select(s => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f) ? f : float.NaN).ToArray();
		int count;
		string command = w.Length > 0 ? w[0] : string.Empty;
		// An empty line gives the command "", which the table lacks, and "drag 0 0 1" fails
		// because drag needs four numbers.
		if(!argumentCounts.TryGetValue(command, out count) || count != n.Length || n.Any(float.IsNaN)) {
			return "Unknown command: " + line + "\n";
		}
		string extra = string.Empty;
		switch(command) {
		case "start":
			scene.startGame.ActivateStuff();
			break;
		case "click":
			Click(new Vector2(n[0], n[1]));
			break;
		case "drag":
			// The first UnitControl on the starting hex is dragged. The pointer begins at that
			// unit's own hex and then moves to the target, with one frame after each step.
			UnitControl unit = HexSpace.instance.GetHexObjects(new Vector2(n[0], n[1])).Select(h => h.GetComponent<UnitControl>()).FirstOrDefault(u => u != null);
			if(unit == null) {
				return "No unit of yours at " + n[0] + "," + n[1] + "\n";
			}
			pointer.worldPosition = HexGrid.AxialToWorld(unit.hexObject.hexPos);
			unit.OnBeginDrag(pointer);
			Wait(frameTime);
			pointer.worldPosition = HexGrid.AxialToWorld(new Vector2(n[2], n[3]));
			unit.OnDrag(pointer);
			Wait(frameTime);
			unit.OnEndDrag(pointer);
			break;
		case "roles":
			scene.roleSelectExpand.OnClick();
			break;
		case "pick":
			RolePick[] picks = scene.roleSelectScroll.GetComponentsInChildren<RolePick>();
			// Picks are numbered from 1, and a fraction in range is truncated, so "pick 2.5"
			// selects picks[1].
			if(n[0] < 1 || n[0] > picks.Length) {
				return "No role pick " + n[0] + " on screen\n";
			}
			picks[(int)n[0] - 1].SelectRole();
			break;
		case "act":
			scene.unitViewer.OnRoleButtonClick1();
			break;
		case "act2":
			scene.unitViewer.OnRoleButtonClick2();
			break;
		case "wait":
			Wait(n[0]);
			break;
		case "scroll":
			// The wheel value holds for one frame and is then cleared, so later frames read 0.
			Input.SetAxis("Mouse ScrollWheel", n[0]);
			Wait(frameTime);
			Input.SetAxis("Mouse ScrollWheel", 0);
			extra = "Camera at " + scene.cameraControl.transform.position + "\n";
			break;
		case "pan":
			Input.mousePosition = new Vector3(n[0], n[1], 0);
			// The right button, index 1, is held across two frames, and the mouse moves between
			// them.
			Input.SetMouseButton(1, true);
			Wait(frameTime);
			Input.mousePosition = new Vector3(n[2], n[3], 0);
			Wait(frameTime);
			Input.SetMouseButton(1, false);
			extra = "Camera at " + scene.cameraControl.transform.position + "\n";
			break;
		}
		// Every command, wait included, ends with one more frame before the screen is read.
		Wait(frameTime);
		return Screen() + extra;
	}

	// The pointer moves onto the hex, the top object there is entered and clicked while the left
	// button is down for one frame.
	void Click (Vector2 hexPos) {
		// Objects on the hex are sorted by their type's enum value and the lowest becomes the
		// target. An empty hex gives none, which still ends the previous hover. The left button
		// stays down through one frame, so GetMouseButtonDown is true in that frame and
		// GetMouseButtonUp in the next one.
		HexObject top = HexSpace.instance.GetHexObjects(hexPos).OrderBy(h => h.type).FirstOrDefault();
		pointer.worldPosition = HexGrid.AxialToWorld(hexPos);
		if(hovered != top) {
			if(hovered) hovered.OnPointerExit(pointer);
			hovered = top;
			if(top) top.OnPointerEnter(pointer);
		}
		Input.SetMouseButton(0, true);
		if(top) top.OnPointerClick(pointer);
		Wait(frameTime);
		Input.SetMouseButton(0, false);
	}

	// The text of every active Text, the log items by hex, and the hex objects in vision.
	public string Screen () {
		StringBuilder screen = new StringBuilder();
		foreach(Text text in scene.ui.GetComponentsInChildren<Text>()) {
			// Texts that belong to log items are left out here and printed below, one entry per
			// hex.
			if(text.text != string.Empty && !scene.hudView.hexHudItems.ContainsValue(text)) {
				screen.AppendLine(text.name + ": " + text.text);
			}
		}
		foreach(var item in scene.hudView.hexHudItems.Where(i => i.Value.gameObject.activeInHierarchy)) {
			// Colour tags are stripped and line breaks joined, so the lines "Hit" and "Ate" read
			// "Hit; Ate".
			screen.AppendLine("Log at " + item.Key.x + "," + item.Key.y + ": " + Regex.Replace(item.Value.text, "<[^>]*>", "").Replace("\n", "; "));
		}
		int vision = LayerMask.NameToLayer("Vision");
		foreach(HexObject h in HexSpace.instance.objects.Where(h => h.gameObject.layer == vision)) {
			screen.AppendLine("  " + h.name + " at " + h.hexPos.x + "," + h.hexPos.y);
		}
		return screen.ToString();
	}
}

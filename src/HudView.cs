using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The floating log: one item per hex that has lines, showing that hex's lines newest last, each
/// in its colour. A line of a later turn sends the hex's earlier turns' lines away, and a line
/// with an expire time leaves that many seconds after it came.
/// </summary>
public class HudView : MonoBehaviour {

	public static HudView instance;

	public GameObject hudItemPrefab;
	public Dictionary<Vector2, Text> hexHudItems = new Dictionary<Vector2, Text>();

	List<HexObjectLogItem> logItems = new List<HexObjectLogItem>();
	Dictionary<HexObjectLogItem, float> leaveTimes = new Dictionary<HexObjectLogItem, float>();

	void Awake () {
		instance = this;
	}

	void Update () {
		List<HexObjectLogItem> expired = logItems.Where(l => l.expire > 0 && Time.time >= leaveTimes[l]).ToList();
		if(expired.Count > 0) {
			RemoveLogs(expired);
		}
	}

	public void AddLogAtHex (HexObjectLogItem logItem) {
		logItems.Add(logItem);
		leaveTimes[logItem] = Time.time + logItem.expire;
		UpdateHudItem(logItem.hexPos);
		RemoveLogs(logItems.Where(l => l.hexPos == logItem.hexPos && l.turn < logItem.turn).ToList());
	}

	void RemoveLogs (List<HexObjectLogItem> leaving) {
		foreach(HexObjectLogItem l in leaving) {
			logItems.Remove(l);
			leaveTimes.Remove(l);
		}
		foreach(Vector2 hexPos in leaving.Select(l => l.hexPos).Distinct()) {
			UpdateHudItem(hexPos);
		}
	}

	void UpdateHudItem (Vector2 hexPos) {
		List<HexObjectLogItem> lines = logItems.Where(l => l.hexPos == hexPos).ToList();
		Text hudItem;
		hexHudItems.TryGetValue(hexPos, out hudItem);
		if(lines.Count == 0) {
			if(hudItem != null) {
				Destroy(hudItem.gameObject);
				hexHudItems.Remove(hexPos);
			}
			return;
		}
		if(hudItem == null) {
			hudItem = NGUITools.AddChild(gameObject, hudItemPrefab).GetComponent<Text>();
			hudItem.transform.position = HexGrid.AxialToWorld(hexPos);
			hexHudItems[hexPos] = hudItem;
		}
		hudItem.text = string.Join("\n", lines.Select(l => "<color=#" + ToHex(l.color) + ">" + l.text + "</color>").ToArray());
	}

	static string ToHex (Color color) {
		return string.Concat(new float[] { color.r, color.g, color.b, color.a }.Select(c => Mathf.RoundToInt(c * 255).ToString("X2")).ToArray());
	}
}

/*
 * Holds one log entry, which HexObject.AddLog fills in and passes to HudView.
 */
using UnityEngine;

public class HexObjectLogItem {

	public string text;
	public Color color;
	public float expire;
	public HexObject hexObject;
	public Vector2 hexPos;
	public int turn;

}

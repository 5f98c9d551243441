/*
 * Keeps the game's hex objects in a list and in an index by hex, moves them between hexes, and
 * runs the game clock by firing three tick events in a fixed order each time tickTime seconds of
 * frame time add up. Moves and removals are announced through events, and walls and roads are told
 * to update when they are added.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The hex map: holds every HexObject by hex and raises the consume, produce and finish ticks
/// every tickTime seconds while enabled.
/// </summary>
public class HexSpace : MonoBehaviour {

	public static HexSpace instance;

	public delegate void TickHandler();
	public delegate void HexObjectHandler(HexObject hexObject);
	/// <summary>
	/// Starting from empty delegates lets the events be raised without a null check when nothing
	/// listens.
	/// </summary>
	public event TickHandler TickConsume = delegate { };
	public event TickHandler TickProduce = delegate { };
	public event TickHandler TickFinish = delegate { };
	public event HexObjectHandler HexObjectMove = delegate { };
	public event HexObjectHandler HexObjectRemove = delegate { };

	public int tickNr = 0;
	public float tickTime = 3f;
	float tickTimer = 0f;

	public List<HexObject> objects = new List<HexObject>();
	// An empty hex has no key.
	public Dictionary<Vector2, List<HexObject>> objectsByHex = new Dictionary<Vector2, List<HexObject>>();

	void Awake () {
		instance = this;
	}

	void Update () {
		tickTimer += Time.deltaTime;
		if(tickTimer >= tickTime) {
			// Subtracting keeps the leftover time: with 0.1 second frames the timer reaches 3
			// after about 30 frames, and the rest counts toward the next tick. At most one tick
			// runs per frame.
			tickTimer -= tickTime;
			DoTick();
		}
	}

	public void DoTick () {
		TickConsume();
		TickProduce();
		TickFinish();
		// The count rises after the handlers, so they see the number of the tick being run.
		tickNr++;
	}

	public void AddHexObject (HexObject hexObject) {
		// Adding an object that is already present does nothing.
		if(objects.Contains(hexObject)) return;
		objects.Add(hexObject);
		MoveHexObject(hexObject, hexObject.hexPos);

		WallLogic wall = hexObject.GetComponent<WallLogic>();
		if(wall) wall.UpdateWall(true);
		RoadLogic road = hexObject.GetComponent<RoadLogic>();
		if(road) road.UpdateRoad(true);
	}

	public void RemoveHexObject (HexObject hexObject) {
		objects.Remove(hexObject);
		RemoveFromHex(hexObject);
		HexObjectRemove(hexObject);
	}

	public void MoveHexObject (HexObject hexObject, Vector2 hexPos) {
		// This must run before hexPos changes, as RemoveFromHex finds the object under its current
		// hex.
		RemoveFromHex(hexObject);
		hexObject.hexPos = hexPos;
		if(!objectsByHex.ContainsKey(hexPos)) {
			objectsByHex[hexPos] = new List<HexObject>();
		}
		objectsByHex[hexPos].Add(hexObject);
		hexObject.transform.position = HexGrid.AxialToWorld(hexPos);
		HexObjectMove(hexObject);
	}

	public List<HexObject> GetHexObjects (Vector2 hexPos) {
		List<HexObject> hexObjects;
		if(objectsByHex.TryGetValue(hexPos, out hexObjects)) {
			// The result is a copy, so callers can move or remove objects while looping over it.
			return new List<HexObject>(hexObjects);
		}
		return new List<HexObject>();
	}

	void RemoveFromHex (HexObject hexObject) {
		List<HexObject> hexObjects;
		if(objectsByHex.TryGetValue(hexObject.hexPos, out hexObjects) && hexObjects.Remove(hexObject) && hexObjects.Count == 0) {
			objectsByHex.Remove(hexObject.hexPos);
		}
	}
}

using UnityEngine;

public class RoadLogic : MonoBehaviour {

	public HexObject hexObject;

	//these parts of the roads will be on or off accordingly
	public GameObject center;
	public GameObject bottom;
	public GameObject bottomLeft;
	public GameObject bottomRight;

	public bool roadUpdated;

	public void Awake(){
		hexObject = GetComponent<HexObject>();
		roadUpdated = true;
	}



	/// <summary>
	/// Passing first forces a refresh even when already updated, and makes every neighbouring road
	/// refresh too so links show on both sides.
	/// </summary>
	public void UpdateRoad(bool first = false){

		// Awake sets roadUpdated true, so calls without first do nothing until a neighbour clears
		// the flag.
		if(roadUpdated && !first) return;

		if(hexObject == null)return;

		roadUpdated = true;

		// All links start hidden, so a removed neighbour leaves no stale piece.
		bottom.SetActive(false);
		bottomLeft.SetActive(false);
		bottomRight.SetActive(false);

		int neighbIndex = 0;
		foreach(Vector2 n in HexGrid.AxialNeighbors(hexObject.hexPos)){

			//get objects in neightbour cell
			var objectsInHex = HexSpace.instance.GetHexObjects(n);

			//check each object for a RoadLogic component
			foreach(HexObject h in objectsInHex){
				RoadLogic road = h.GetComponent<RoadLogic>();

				if(road){

					//we found a road!

					//N
					if(neighbIndex == 0){

					}
					//NW
					else if(neighbIndex == 1){
						bottomRight.SetActive(true);
					}
					//SW
					else if(neighbIndex == 2){
						bottom.SetActive(true);
					}
					//S
					else if(neighbIndex == 3){
						bottomLeft.SetActive(true);
					}
					//SE
					else if(neighbIndex == 4){

					}
					//NE
					else if(neighbIndex == 5){

					}

					if(first){
						// Cleared just before the call so the neighbour redraws once, without
						// first, and does not spread further.
						road.roadUpdated = false; 
						road.UpdateRoad();
					}
				}
			}

			// The index tracks the neighbour direction, so it moves on even for cells with no
			// road.
			neighbIndex++;
		}

	}


}

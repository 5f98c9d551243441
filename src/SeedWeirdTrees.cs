using UnityEngine;

public class SeedWeirdTrees : MonoBehaviour {

	public GameObject treePrefab;
	bool inited = false;

	void LateUpdate () {
		// Runs once, on the first LateUpdate.
		if(inited)return;
		inited = true;

		// A fixed seed plants the same trees on every run.
		Random.seed = 44;



		for(int n = 0; n < 150; n++){
			Vector3 dist = new Vector3(Random.Range(-13,52) - 1000.0f, 0.0f, Random.Range(-23, 23));
			
			//convert to hex coordinate
			Vector2 hexPos = HexGrid.WorldToAxialRounded( dist );

			//checks : are there other objects in this hex?
			if( !HexSpace.instance.objectsByHex.ContainsKey( hexPos ) ){
				
				//alright, we are allowed to create object in this position
				HexObject newObject = NGUITools.AddChild(this.gameObject, treePrefab).GetComponent<HexObject>();
				newObject.name = newObject.name.Replace("(Clone)", string.Empty);
				newObject.hexPos = hexPos;
				HexSpace.instance.AddHexObject( newObject );

				newObject.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);

			}
		}
	}
}

/*
 * Shows or hides the six sides of a hexagonal wall so walls on adjacent hexes join up. UpdateWall
 * resets every side and extension piece, then hides the side facing each neighbor hex that holds a
 * WallLogic and turns on extension pieces. The wallUpdated flag gates repeat calls, and a call
 * with first set refreshes each wall neighbor once.
 */
using UnityEngine;

public class WallLogic : MonoBehaviour 
{
	public HexObject hexObject;

	public MeshRenderer topInner;
	public MeshRenderer topOuter;

	public MeshRenderer topRightInner;
	public MeshRenderer topRightOuter;

	public MeshRenderer topLeftInner;
	public MeshRenderer topLeftOuter; 	

	public MeshRenderer bottomInner;
	public MeshRenderer bottomOuter;

	public MeshRenderer bottomLeftInner;
	public MeshRenderer bottomLeftOuter;

	public MeshRenderer bottomRightInner;
	public MeshRenderer bottomRightOuter;

	public GameObject bottomExtendLeft;
	public GameObject bottomExtendRight;

	public GameObject bottomLeftExtendLeft;
	public GameObject bottomLeftExtendRight;

	public GameObject bottomRightExtendLeft;
	public GameObject bottomRightExtendRight;

	/// <summary>
	/// When true, the inner renderers and the Inner children of the extension pieces stay hidden,
	/// leaving only outer faces.
	/// </summary>
	public bool isSingle;

	/// <summary>
	/// Set once a refresh has run; UpdateWall without first returns at once while this stays true.
	/// </summary>
	public bool wallUpdated = true;
	
	public void Awake()
	{
		hexObject = GetComponent<HexObject>();
		wallUpdated = true;
	}

	public void UpdateWall(bool first = false)
	{
		// A missing HexObject also aborts, since its hexPos is needed for the neighbor lookup.
		if((wallUpdated == true && first == false)|| hexObject == null)
		{
			return;
		}

		wallUpdated = true;

		if(isSingle == false)
		{
			topInner.gameObject.SetActive(true);
			topRightInner.gameObject.SetActive(true);
			topLeftInner.gameObject.SetActive(true);
			bottomInner.gameObject.SetActive(true);
			bottomLeftInner.gameObject.SetActive(true);
			bottomRightInner.gameObject.SetActive(true);
		}
		else
		{
			topInner.gameObject.SetActive(false);
			topRightInner.gameObject.SetActive(false);
			topLeftInner.gameObject.SetActive(false);
			bottomInner.gameObject.SetActive(false);
			bottomLeftInner.gameObject.SetActive(false);
			bottomRightInner.gameObject.SetActive(false);
		}

		// Sides and extensions are reset on every call, so a side hidden earlier reappears if that
		// neighbor wall is gone.
		topOuter.gameObject.SetActive(true);
		topRightOuter.gameObject.SetActive(true);
		topLeftOuter.gameObject.SetActive(true);
		bottomOuter.gameObject.SetActive(true);
		bottomLeftOuter.gameObject.SetActive(true);
		bottomRightOuter.gameObject.SetActive(true);

		bottomExtendLeft.SetActive(false);
		bottomExtendRight.SetActive(false);

		bottomRightExtendLeft.SetActive(false);
		bottomRightExtendRight.SetActive(false);

		bottomLeftExtendLeft.SetActive(false);
		bottomLeftExtendRight.SetActive(false);

		if(isSingle)
		{
			bottomExtendLeft.transform.FindChild("Inner").gameObject.SetActive(false);
			bottomExtendRight.transform.FindChild("Inner").gameObject.SetActive(false);

			bottomRightExtendLeft.transform.FindChild("Inner").gameObject.SetActive(false);
			bottomRightExtendRight.transform.FindChild("Inner").gameObject.SetActive(false);

			bottomLeftExtendLeft.transform.FindChild("Inner").gameObject.SetActive(false);
			bottomLeftExtendRight.transform.FindChild("Inner").gameObject.SetActive(false);
		}


		
		// i is the neighbor index and picks the side: 0 top-right, 1 bottom-right, 2 bottom, 3
		// bottom-left, 4 top-left, 5 top; it advances once per position, however many objects
		// share that hex.
		int i = 0;

		foreach(Vector2 neighbor in HexGrid.AxialNeighbors(hexObject.hexPos))
		{

			foreach(HexObject neighborHexObject in HexSpace.instance.GetHexObjects(neighbor))
			{
				WallLogic iWall = neighborHexObject.GetComponent<WallLogic>();
				if(iWall)
				{
					if(i == 0)
					{
						topRightInner.gameObject.SetActive(false);
						topRightOuter.gameObject.SetActive(false);
					}
					else if(i == 1)
					{
						bottomRightInner.gameObject.SetActive(false);
						bottomRightOuter.gameObject.SetActive(false);
						
						// Each branch reads the side handled one step earlier, so order matters:
						// with walls at 1 and 2, step 1 shows both bottom-right extensions, then
						// step 2 finds bottomRightOuter off, hides bottomRightExtendRight and
						// shows bottomExtendRight.
						if(topRightOuter.gameObject.activeSelf)
						{
							bottomRightExtendLeft.SetActive(true);
							bottomRightExtendRight.SetActive(true);
						}
						else
						{
							bottomRightExtendRight.SetActive(true);
						}
					}
					else if(i == 2)
					{
						bottomInner.gameObject.SetActive(false);
						bottomOuter.gameObject.SetActive(false);
						
						if(bottomRightOuter.gameObject.activeSelf)
						{
							bottomExtendLeft.SetActive(true);
							bottomExtendRight.SetActive(true);
						}
						else
						{
							bottomRightExtendRight.SetActive(false);
							bottomExtendRight.SetActive(true);
						}
					}
					else if(i == 3)
					{
						bottomLeftInner.gameObject.SetActive(false);
						bottomLeftOuter.gameObject.SetActive(false);
						
						if(bottomOuter.gameObject.activeSelf)
						{
							bottomLeftExtendLeft.SetActive(true);
							bottomLeftExtendRight.SetActive(true);
						}
						else
						{
							bottomExtendRight.SetActive(false);
							bottomLeftExtendRight.SetActive(true);
						}
					}
					else if(i == 4)
					{
						topLeftInner.gameObject.SetActive(false);
						topLeftOuter.gameObject.SetActive(false);
						
						// Only an already hidden bottom-left side changes anything here: its right
						// extension is hidden.
						if(bottomLeftOuter.gameObject.activeSelf)
						{
						}
						else
						{
							bottomLeftExtendRight.SetActive(false);
						}
					}
					else if(i == 5)
					{
						if(!isSingle)
						{
							topInner.gameObject.SetActive(false);
						}
						topOuter.gameObject.SetActive(false);
					}	


					//If this is the first time through UpdateWalls make sure the object I'm connecting to gets its walls updated
					if(first)
					{					
						// Clearing the flag lets the neighbor's guard pass; passing false stops
						// the refresh from spreading past direct neighbors.
						iWall.wallUpdated = false;
						iWall.UpdateWall(false);
					}
				}
			

			}

			i ++;
		}
	}

}

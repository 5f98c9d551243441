using UnityEngine;

/// <summary>
/// Each consume tick a beast attacks walls first, then units, then non-native structures, else
/// wanders.
/// </summary>
public class BeastAI : MonoBehaviour 
{
	public HexObject 	hexObject;

	public void Awake()
	{
		hexObject = GetComponent<HexObject>();
	}

	public void Start()
	{
		HexSpace.instance.TickProduce += OnTickProduce;
		HexSpace.instance.TickConsume += OnTickConsume;
	}
	
	private void OnDestroy()
	{
		HexSpace.instance.TickProduce -= OnTickProduce;
		HexSpace.instance.TickConsume -= OnTickConsume;
	}
	
	public void OnTickConsume()
	{
		HexObject mauledUnit = null;
		HexObject mauledStructure = null;
		HexObject myStructure = null;
		bool isOnWall = false;

		// Search for stuff within 2 raidus
		foreach(var pos in HexGrid.AxialRangeSpiral(hexObject.hexPos, 2, 0))
		{
			foreach(var hexObj in HexSpace.instance.GetHexObjects(pos))
			{
				if(hexObj == null)
					continue;

				// Do nawwwmmmmmm noms
				if(hexObj.type == HexObjectType.Unit && !hexObj.GetComponent<BeastAI>())
				{
					mauledUnit = hexObj;
				}
				
				// Hit some house
				if(hexObj.type == HexObjectType.Structure && hexObj.GetComponent<WallLogic>())
				{
					// Standing on a wall blocks picking walls in later hexes, but one already
					// chosen stays chosen.
					if(hexObject.hexPos == pos)
					{
						isOnWall = true;
					}
					else if(!isOnWall)
					{
						mauledStructure = hexObj;
					}
				}
				
				// Not sure what to do with it, lets save it.
				if(myStructure == null && hexObj.type == HexObjectType.Structure && hexObj.isNativeStructure == false)
				{
					myStructure = hexObj;
				}
			}
			
			// Stop if we found something
			if(mauledUnit != null)
				break;
		}

		// We hit a wall, so maul it
		if(mauledStructure != null)
		{
			// Walls are hit from range without moving; the beast takes 1 damage.
			mauledStructure.structure -= 10;
			hexObject.AddLog("Attack " + mauledStructure.name + "!", Color.white);
			mauledStructure.AddLog("Mauled: -10 Structure", UnitViewer.instance.structure.color);
			hexObject.health -= 1;
			hexObject.AddLog("Hit wall: -1 Health", UnitViewer.instance.health.color);
		}
		
		// Found a unit, let's maul some meat!
		else if(mauledUnit != null)
		{
			// Move to the target
			if(mauledUnit.hexPos != hexObject.hexPos)
			{
				HexSpace.instance.MoveHexObject(hexObject, mauledUnit.hexPos);
			}

			hexObject.AddLog("Attack " + mauledUnit.name + "!", Color.white);
			mauledUnit.health -= 25;
			mauledUnit.AddLog("Mauled: -25 Health", UnitViewer.instance.health.color);
			
			int damage = 10;
			// Guards fight back 5 harder: 15 instead of 10.
			if(mauledUnit.role == RoleType.Guards)
				damage += 5;
			
			hexObject.health -= damage;
			hexObject.AddLog("Retaliate: -" + damage + " Health", UnitViewer.instance.health.color);
			hexObject.foodReserves += 2;
			hexObject.AddLog("Flesh: +2 Food reserves", UnitViewer.instance.foodReserves.color);
		}
		
		// Shit on some buildings
		else if(myStructure != null)
		{
			if(myStructure.hexPos != hexObject.hexPos)
			{
				HexSpace.instance.MoveHexObject(hexObject, myStructure.hexPos);
			}

			hexObject.AddLog("Attack " + myStructure.name + "!", Color.white);
			myStructure.structure -= 10;
			myStructure.AddLog("Mauled: -10 Structure", UnitViewer.instance.structure.color);
			hexObject.health -= 1;
			hexObject.AddLog("Hit self: -1 Health", UnitViewer.instance.health.color);
		}
		
		// Nothing found, wander to a random neighbor
		else
		{
			// Range's int overload excludes 6, so any of the six neighbours can be chosen.
			HexSpace.instance.MoveHexObject(hexObject, HexGrid.AxialNeighbors(hexObject.hexPos)[Random.Range(0, 6)]);
			return;
		}
		
		// Play a sound
		GetComponent<AudioSource>().PlayOneShot(hexObject.deathScream);
	}

	public void OnTickProduce()
	{
		// Fix my problems over time :D
		if(hexObject.foodReserves == 0)
		{
			// Reserves only refill from exactly 0, one per tick.
			hexObject.foodReserves++;
		}
	}
}

/*
 * Drives an attack by originObj while the player aims. Each frame it moves a marker to the hovered
 * point, selects the hovered object in UnitViewer and tints the marker by reach. A left click on
 * another object within one hex spends one move, removes 40 health, structure or amount depending
 * on the target's type, and then destroys the arrow. With no moves left, the arrow destroys itself
 * and the attack is cancelled.
 */
using UnityEngine;

public class AttackArrow : MonoBehaviour
{
	public HexObject 	originObj;
	public GameObject	target;
	public HexObject 	targetObj;
	public GameObject	circleMark;
	public GameObject	targetMark;
	
	public void Update()
	{
		// Until originObj is assigned, the arrow does nothing.
		if(originObj == null)
			return;

		// Cancel if I have no moves left
		if(originObj.moves < 1)
		{
			originObj.AddLog("No actions left", Color.white);
			Destroy(gameObject);
			return;
		}
		
		// Hit target
		targetMark.SetActive(UnitViewer.instance.hover != null);
		// The marker follows the hovered world x and z at a fixed height of 0.3.
		targetMark.transform.position = new Vector3(
			UnitViewer.instance.hoverEvent.worldPosition.x,
			0.3f,
			UnitViewer.instance.hoverEvent.worldPosition.z
		);
		targetObj = UnitViewer.instance.hoverHexObject;
		// SetHexObject is called only when the hover differs from the current selection, so the
		// same object is not reselected every frame.
		if(UnitViewer.instance.hoverHexObject != null && UnitViewer.instance.selected != UnitViewer.instance.hoverHexObject)
			UnitViewer.instance.SetHexObject(UnitViewer.instance.hoverHexObject);
		
		// Attack!
		if(HexGrid.GetAxialDistance(originObj.hexPos, UnitViewer.instance.hoverHexPos) <= 1)
		{
			if(UnitViewer.instance.hoverHexObject != originObj && UnitViewer.instance.hoverHexObject != null)
				targetMark.GetComponent<MeshRenderer>().material.SetColor("_TintColor", Color.green);
			else
				targetMark.GetComponent<MeshRenderer>().material.SetColor("_TintColor", Color.red);
		}
		else
		{
			targetMark.GetComponent<MeshRenderer>().material.SetColor("_TintColor", Color.grey);
		}
		
		// The click attacks only a target within one hex, where the marker shows green.
		if(Input.GetMouseButton(0) && HexGrid.GetAxialDistance(originObj.hexPos, UnitViewer.instance.hoverHexPos) <= 1 && UnitViewer.instance.hoverHexObject != originObj && UnitViewer.instance.hoverHexObject != null)
		{
			var obj = UnitViewer.instance.hoverHexObject;
			
			// 0. Play our attack sound
			originObj.GetComponent<AudioSource>().Play();
			
			// 1. Spend my actions if I have any
			originObj.moves--;
			originObj.AddLog("Attack: -1 Action", UnitViewer.instance.moves.color, 1f);
			originObj.AddLog("Attack " + obj.name + "!", Color.white, 1f);
			
			// 2. Do the damage
			if(obj.type == HexObjectType.Unit)
			{
				obj.health -= 40;
				obj.AddLog("Guns: -40 Health", UnitViewer.instance.health.color, 2f);
				
				// Retaliation when the target shares our hex
				if(obj.hexPos == originObj.hexPos && obj.type == HexObjectType.Unit)
				{
					// The attacker takes 10 damage back only when the unit it hits stands on its
					// own hex.
					var damage = 10;
					originObj.health -= damage;
					originObj.AddLog("Retalliation: -" + damage + " Health", UnitViewer.instance.health.color, 2f);
				}
			}
			else if(obj.type == HexObjectType.Structure)
			{
				obj.structure -= 40;
				obj.AddLog("Guns: -40 Structure", UnitViewer.instance.health.color, 2f);
			}
			else if(obj.type == HexObjectType.Goods)
			{
				obj.amount -= 40;
				obj.AddLog("Guns: -40 " + obj.name, UnitViewer.instance.health.color, 2f);
			}
			
			originObj.OnTickFinish();
			obj.OnTickFinish();
			
			// 3. Erase ourselves
			Destroy(gameObject);
		}
	}
}

/*
 * Spawns new units, and sometimes random goods, at this object's hex on production ticks. Awake
 * caches the HexObject. Start subscribes OnTickProduce to HexSpace's TickProduce event, and
 * OnDestroy unsubscribes it. When the object flagged isEvilArch is destroyed, OnDestroy also shows
 * the success panel.
 */
using UnityEngine;
using System.Collections.Generic;

public class ArchSpawn : MonoBehaviour 
{
	public HexObject 		hexObject;
	public GameObject		unitSpawnPrefab;
	public bool				isEvilArch;
	public GameObject		successPanel;
	/// <summary>
	/// A unit spawns on each tick number divisible by this value, for example 5, 10 and 15 for the
	/// default of 5.
	/// </summary>
	public int				spawnFrequency = 5;
	public string			spawnMessage = "New exiles have arrived!";
	public List<GameObject>	spawnGoodsList = new List<GameObject>();
	public int				spawnGoodsFrequency = 3; // 0 to disable
	
	public void Awake()
	{
		hexObject = GetComponent<HexObject>();
	}

	public void Start()
	{
		HexSpace.instance.TickProduce += OnTickProduce;
	}
	
	private void OnDestroy()
	{
		HexSpace.instance.TickProduce -= OnTickProduce;
		
		// If we're the evil arch and we're going down, let's show the panel!
		if(isEvilArch && successPanel != null)
			successPanel.SetActive(true);
	}
	
	public void OnTickProduce()
	{
		// Spawn a new unit and place it
		if(HexSpace.instance.tickNr % spawnFrequency == 0)
		{
			// AddChild places the copy under this object's parent, so the new unit is a sibling of
			// the arch.
			var unit = NGUITools.AddChild(transform.parent.gameObject, unitSpawnPrefab).GetComponent<HexObject>();
			// Removing "(Clone)" keeps the name as it will appear in log text.
			unit.name = unit.name.Replace("(Clone)", string.Empty);
			unit.hexPos = hexObject.hexPos;
			hexObject.AddLog(spawnMessage, Color.white, 0);
		}
		
		// Do we need a nice going away bonus?
		if(spawnGoodsFrequency > 0 && HexSpace.instance.tickNr % spawnGoodsFrequency == 0 && spawnGoodsList.Count > 0)
		{
			// The int overload of Range excludes its upper bound, so any list entry can be picked.
			var newPeopleGoods = spawnGoodsList[Random.Range(0, spawnGoodsList.Count)];
			var goods = NGUITools.AddChild(transform.parent.gameObject, newPeopleGoods).GetComponent<HexObject>();
			goods.name = goods.name.Replace("(Clone)", string.Empty);
			goods.hexPos = hexObject.hexPos;
			hexObject.AddLog("Crates of " + goods.name + " appeared!", Color.white, 0);
		}
	}
}

/*
 * Declares hex object categories and goods kinds, including structure prefabs.
 */
using UnityEngine;

public enum HexObjectType
{
	Unit,
	Structure,
	Goods
}

public enum GoodsType
{
	StructurePrefab,
	Weapons,
	RawMaterials,
	FoodStuffs,
	Libido
}

/*
 * Lists worker roles, with Nothing as the default zero value.
 */
using UnityEngine;

public enum RoleType
{
	Nothing,
	Builders,
	Haulers,
	Farmers,
	Miners,
	Guards
}

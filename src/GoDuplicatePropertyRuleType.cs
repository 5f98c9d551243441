/*
 * Chooses how a duplicate property is handled: nothing, remove running, or skip new.
 */
using UnityEngine;


// *****************************************************
// GoLoop
// *****************************************************
public enum GoDuplicatePropertyRuleType
{
	None = 0,
	RemoveRunningProperty,
	DontAddCurrentProperty
}

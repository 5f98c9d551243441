/*
 * Lists four mesh draw choices: points, corners, middle sides, or both.
 */
using UnityEngine;

public enum FogRendererMeshDrawTypes
{
	Points, 
	Corners, 
	MiddleSides, 
	Both
};

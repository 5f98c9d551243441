// Stand-in for NGUI's NGUITools (a Unity UI library that is not served here): AddChild only.
using UnityEngine;

public static class NGUITools
{
	// Instantiates prefab as a child of parent, on parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent.transform;
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.layer = parent.layer;
		return go;
	}
}

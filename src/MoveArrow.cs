using UnityEngine;

/// <summary>
/// The drag marker of a unit: UnitControl shows the circle, or the arrow (turned by the rotator)
/// and the cross when no move is left.
/// </summary>
public class MoveArrow : MonoBehaviour {

	public GameObject circle;
	public GameObject arrow;
	public GameObject cross;
	public GameObject rotator;

}

/*
 * When chosen, gives the unit selected in UnitViewer this entry's role and hex object.
 */
using UnityEngine;
using UnityEngine.UI;

public class RolePick : MonoBehaviour {

	public Text role;
	public Text itemText;
	public Text amountText;

	public Image image;

	public RoleType roleType;

	public HexObject hexObject;

	public void SelectRole(){

		if(UnitViewer.instance.selected != null){
			UnitViewer.instance.selected.SetRole(roleType, hexObject);
			// Closes the scroll view's grandparent object, and only after a role was set.
			UnitViewer.instance.roleSelectScroll.transform.parent.parent.gameObject.SetActive(false);
		}

	}

}

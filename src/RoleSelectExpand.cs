/*
 * Each OnClick call flips the role selection panel between shown and hidden.
 */
using UnityEngine;

public class RoleSelectExpand : MonoBehaviour {

	public GameObject roleSelectPanel;

	public void OnClick(){
		roleSelectPanel.SetActive(!roleSelectPanel.activeSelf);
	}

}

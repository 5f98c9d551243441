/*
 * Keeps the top panel, ticker, unit viewer and HexSpace disabled until ActivateStuff runs, which
 * enables them, calls DoTick once right away, then deactivates this object.
 */
using UnityEngine;

public class StartGame : MonoBehaviour {

	public GameObject topPanel;
	public GameObject ticker;
	public GameObject unitViewer;

	public void Start(){
		topPanel.SetActive(false);
		ticker.SetActive(false);
		unitViewer.SetActive(false);
		HexSpace.instance.enabled = false;
	}

	public void ActivateStuff(){

		topPanel.SetActive(true);
		ticker.SetActive(true);
		unitViewer.SetActive(true);
		HexSpace.instance.enabled = true;
		HexSpace.instance.DoTick();

		this.gameObject.SetActive(false);




	}
}

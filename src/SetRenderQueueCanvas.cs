/*
 * On start, sets this object's CanvasRenderer material render queue to the queue value.
 */
using UnityEngine;

public class SetRenderQueueCanvas : MonoBehaviour {

	public int[] queues;
	public int queue = 1;
	
	// Use this for initialization
	protected void Start () {

		CanvasRenderer r = GetComponent<CanvasRenderer>();
		r.GetMaterial().renderQueue = queue;
	}
}

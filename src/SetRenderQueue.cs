/*
 * On start, sets render queues on the renderer's shared materials: first the single queue value,
 * then per-index values from queues.
 */
using UnityEngine;

[AddComponentMenu("Effects/SetRenderQueue")]
[RequireComponent (typeof(Renderer))]
public class SetRenderQueue : MonoBehaviour {

	public int[] queues;
	public int queue = 1;
	
	// Use this for initialization
	protected void Start () {
		// A null queues array skips even the single queue assignment.
		if (!renderer || !renderer.sharedMaterial || queues == null)
			return;

		renderer.sharedMaterial.renderQueue = queue;

		int i = 0;
		// Stops at the shorter array, and because sharedMaterial is element zero, queues[0]
		// overrides queue.
		while (i < queues.Length && i < renderer.sharedMaterials.Length) {
			renderer.sharedMaterials[i].renderQueue = queues[i];
			++i;
		}
	}
	
}

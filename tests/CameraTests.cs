/*
 * Tests for the DragMousePerspective camera: where it starts, right-drag panning, wheel zoom
 * within its limits, following a target, and the render queues set on the materials.
 */
using UnityEngine;
using Xunit;

public class CameraTests : SceneTest {

	[Fact]
	public void StartPlacesTheCameraAndRightDragKeepsTheMapPointUnderTheCursor () {
		DragMousePerspective cam = scene.cameraControl;
		// Rotating forward by 75 degrees about x gives (0, -0.966, 0.259); times -300 that is
		// about (0, 290, -78), so the camera sits 300 units above and behind its parent pivot.
		Near(Quaternion.AngleAxis(75, Vector3.right) * Vector3.forward * -300, cam.transform.localPosition);
		Input.mousePosition = new Vector3(400, 300, 0);
		Vector3 grabbed = cam.GetInputMapPoint();
		Vector3 pivot = cam.transform.parent.position;
		// Pans from screen point (400, 300) to (700, 500). The pivot moves so that the map point
		// grabbed at the start is back under the cursor, and the drag is over once the command
		// returns.
		player.Do("pan 400 300 700 500");
		Assert.NotEqual(pivot, cam.transform.parent.position);
		Near(grabbed, cam.GetInputMapPoint());
		Assert.False(cam.isDragging);
	}

	[Fact]
	public void TheWheelZoomsTowardTheCursorWithinTheLimits () {
		DragMousePerspective cam = scene.cameraControl;
		Vector3 underCursor = cam.GetInputMapPoint();
		player.Do("scroll 1");
		// One notch in reaches zoomMin and twenty notches out reach zoomMax, so the distance is
		// clamped at both ends. The last argument compares to one decimal place.
		Assert.Equal(cam.zoomMin, cam.currentFocusDistance, 1);
		Near(underCursor, cam.GetInputMapPoint());
		player.Do("scroll -20");
		Assert.Equal(cam.zoomMax, cam.currentFocusDistance, 1);
	}

	[Fact]
	public void AFollowedTargetMovesThePivotAndTheWheelSetsTheDistance () {
		DragMousePerspective cam = scene.cameraControl;
		Transform exile = scene.exiles[0].transform;
		cam.SetTarget(exile, true);
		Vector3 offset = exile.position - cam.transform.parent.position;
		player.Do("start");
		player.Do("drag 0 0 0 -1");
		// The pivot keeps the offset from the exile that it had when the target was set.
		Near(exile.position - offset, cam.transform.parent.position);
		player.Do("scroll -1");
		Assert.Equal(1100f, cam.currentFocusDistance, 1);
		// The camera's local offset has the same length as the focus distance, so zoom moves it
		// along its line to the pivot.
		Assert.Equal(1100f, cam.transform.localPosition.magnitude, 1);
	}

	[Fact]
	public void RenderQueuesAreSetOnTheSharedMaterialsAndTheCanvasMaterial () {
		// Reads sharedMaterials rather than Renderer.material, because reading material would give
		// the renderer its own copy.
		Material[] materials = scene.renderQueue.GetComponent<MeshRenderer>().sharedMaterials;
		Assert.Equal(new[] { 3001, 3002 }, new[] { materials[0].renderQueue, materials[1].renderQueue });
		Assert.Equal(3100, scene.renderQueueCanvas.GetComponent<CanvasRenderer>().GetMaterial().renderQueue);
	}
}

/*
 * Builds a fog-of-war mesh: a large square with holes cut where the tracked actors can see. Actors
 * are HexObjects that have UnitControl. Moves, actor changes and TickSubTick set needsUpdate.
 * Update then gathers the visible hexes from each actor's vision range. It traces each connected
 * visible region's boundary with WalkOutline, adds each boundary as a hole and triangulates with
 * Poly2Tri. Finally it writes the mesh and moves objects and HUD items in or out of view. Losing
 * the last actor shows the loss screen and disables HexSpace.
 */
using UnityEngine;
using Scavenger.Tools;
using Poly2Tri;
using System.Collections.Generic;
using System.Linq;

public class FogRendererMesh : MonoBehaviour 
{
	public MeshFilter				targetMesh;
	public MeshFilter				hexMesh;
	public bool						needsUpdate = true;

	/// <summary>
	/// Chooses whether each boundary side adds its corner point, its side midpoint, or both.
	/// </summary>
	public FogRendererMeshDrawTypes	pointDrawMode;
	/// <summary>
	/// Both scale factors multiply cube offset vectors in InitHexCornerOffsets. 0.5 / 1.5 is one
	/// third.
	/// </summary>
	public float					dist = 0.5f / 1.5f;
	public float					midDist = 0.5f / 1.5f;
	/// <summary>
	/// The fog square spans from minus to plus this value on both axes.
	/// </summary>
	public float					meshDimensions = 10000f;
	public GameObject				lossScreen;
	public HudView					hudView;
	
	protected List<Vector3> 				hexCornerOffsets = new List<Vector3>();
	protected List<List<PolygonPoint>>		hexOutlines = new List<List<PolygonPoint>>();
	protected HashSet<Vector2>				visionHexes = new HashSet<Vector2>();
	protected HashSet<Vector2>				visionHoles = new HashSet<Vector2>();
	/// <summary>
	/// Hexes whose boundary has already been walked during this rebuild. A region seen by several
	/// actors is therefore traced only once.
	/// </summary>
	protected HashSet<Vector2>				sideHexes = new HashSet<Vector2>();
	/// <summary>
	/// The hex and side where the current trace began; the trace ends when it returns to both.
	/// </summary>
	protected Vector2						firstSideHex;
	protected int							firstSideHexSide = -1;
	public List<HexObject>					actors = new List<HexObject>();

	private void Start()
	{
		// The offsets must exist before any outline is walked, and every object starts hidden
		// until the first vision update.
		InitHexCornerOffsets();
		InitHideAllTheThings();
		HexSpace.instance.HexObjectMove += OnHexObjectMove;
		HexSpace.instance.HexObjectRemove += OnHexObjectRemove;
	}
	
	private void OnDestroy()
	{
		HexSpace.instance.HexObjectMove -= OnHexObjectMove;
		HexSpace.instance.HexObjectRemove -= OnHexObjectRemove;
	}

	private void Update()
	{
		// Update vision
		if(needsUpdate)
		{
			var mesh = new Scavenger.Tools.Mesh();
			var polygon = new Polygon(new PolygonPoint[]
			{
				new PolygonPoint(-meshDimensions, -meshDimensions),
				new PolygonPoint(meshDimensions, -meshDimensions),
				new PolygonPoint(meshDimensions, meshDimensions),
				new PolygonPoint(-meshDimensions, meshDimensions)
			});

			// Get vision
			UpdateVisionHexes();
			// GetHexOutlines relies on the visionHexes just computed.
			GetHexOutlines();
			
			// Cut out areas
			foreach(var outline in hexOutlines)
			{
				// Each traced outline becomes a hole, which uncovers the visible area.
				polygon.AddHole(new Polygon(outline));
			}
			
			// Fill mesh
			P2T.Triangulate(polygon);
			foreach(DelaunayTriangle triangle in polygon.Triangles)
			{
				// Outline points were stored as (x, -z), so negating Y restores world z on a flat
				// y = 0 mesh.
				mesh.DrawTriangle(
					new Vector3((float)triangle.Points[0].X, 0f, -(float)triangle.Points[0].Y), 
					new Vector3((float)triangle.Points[1].X, 0f, -(float)triangle.Points[1].Y),
					new Vector3((float)triangle.Points[2].X, 0f, -(float)triangle.Points[2].Y)
				);
			}
			
			// Calculate uvs
			foreach(var vertex in mesh.vertices)
			{
				// Maps the range from minus to plus meshDimensions onto -1 to 3. With 10000, x =
				// -10000 gives -1 and x = 10000 gives 3.
				mesh.uvs.Add(new Vector2(vertex.x + meshDimensions / 2f, vertex.z + meshDimensions / 2f) / meshDimensions * 2f);
			}
			
			// Apply to mesh
			mesh.ApplyToMesh(targetMesh.mesh);
			// The flag is cleared only after the new mesh has been applied.
			needsUpdate = false;

			// Hide objects as you go
			UpdateHexObjectVisibility();
			UpdateHudLogVisibility();
		}
	}

	public void TickSubTick()
	{
		needsUpdate = true;
	}

	public void OnHexObjectMove(HexObject hexObject)
	{
		// Add any actors	
		if(!actors.Contains(hexObject) && hexObject.GetComponent<UnitControl>())
			AddActor(hexObject);
		needsUpdate = true;
	}
	
	public void OnHexObjectRemove(HexObject hexObject)
	{
		RemoveActor(hexObject);
	}
	
	public void RemoveActor(HexObject hexObject)
	{
		if(actors.Contains(hexObject))
		{
			actors.Remove(hexObject);
			// With no actors left, the loss screen appears and HexSpace is disabled.
			if(actors.Count == 0)
			{
				lossScreen.SetActive(true);
				HexSpace.instance.enabled = false;
			}
			needsUpdate = true;
		}
	}
	
	public void InitHideAllTheThings()
	{
		// Every object starts on NoVision, including its children, since MoveToLayer recurses.
		foreach(var hexObject in HexSpace.instance.objects)
		{
			if(hexObject.gameObject.layer != LayerMask.NameToLayer("NoVision"))
				MoveToLayer(hexObject.transform, LayerMask.NameToLayer("NoVision"));
		}
	}
	
	public void UpdateHexObjectVisibility()
	{
		foreach(var hexObject in HexSpace.instance.objects)
		{
			// Visibility depends only on whether the object's hexPos is in visionHexes.
			if(visionHexes.Contains(hexObject.hexPos))
			{
				if(hexObject.gameObject.layer != LayerMask.NameToLayer("Vision"))
					MoveToLayer(hexObject.transform, LayerMask.NameToLayer("Vision"));
			}
			else
			{
				if(hexObject.gameObject.layer != LayerMask.NameToLayer("NoVision"))
					MoveToLayer(hexObject.transform, LayerMask.NameToLayer("NoVision"));
			}
		}
	}
	
	public bool IsHexVisible(Vector2 hexPos)
	{
		return visionHexes.Contains(hexPos);
	}
	
	public void UpdateHudLogVisibility()
	{
		// HUD items are keyed by hex position, so they show only on visible hexes.
		foreach(var hudItem in hudView.hexHudItems)
		{
			if(visionHexes.Contains(hudItem.Key))
			{
				hudItem.Value.gameObject.SetActive(true);
			}
			else
			{
				hudItem.Value.gameObject.SetActive(false);
			}
		}
	}

	// Hide an object
	private void MoveToLayer(Transform root, int layer)
	{
		root.gameObject.layer = layer;
		foreach(Transform child in root)
		{
			MoveToLayer(child, layer);
		}
	}

	// Add an actor
	public void AddActor(HexObject actor)
	{
		actors.Add(actor);
		needsUpdate = true;
	}

	// Get first 12 mesh points
	protected void InitHexCornerOffsets()
	{
		// Builds 13 entries. Index 2·side is a corner and 2·side+1 is a side midpoint. The last
		// entry repeats the first so that index lastSide·2+2 is still valid when lastSide is 5.
		// Each point is raised 3 units.
		hexCornerOffsets.Clear();
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3( dist, dist,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3( midDist,    0,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3( dist,    0,  dist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0,    0,  midDist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0, -dist,  dist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0, -midDist,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(-dist, -dist,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(-midDist,    0,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(-dist,    0, -dist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0,    0, -midDist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0,  dist, -dist))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3(    0,  midDist,    0))) + new Vector3(0, 3, 0));
		hexCornerOffsets.Add(HexGrid.AxialToWorldLocal(HexGrid.CubeDirectionToAxial(new Vector3( dist,  dist,    0))) + new Vector3(0, 3, 0));
	}
	
	// Gets all the hexes that we can see based on our hexObjects, including holes
	protected void UpdateVisionHexes()
	{
		// Update vision hexes
		visionHexes.Clear();
		// Iterates a copy because RemoveActor changes the list; a removed actor adds no vision.
		foreach(var actor in actors.ToList())
		{
			// An actor that has lost UnitControl is dropped, which can trigger the loss screen.
			if(actor.GetComponent<UnitControl>() == null)
			{
				RemoveActor(actor);
				continue;
			}
			// Adds every hex within visionRange of the actor.
			visionHexes.UnionWith(HexGrid.AxialRange(actor.hexPos, actor.visionRange));
		}
	}
	
	// Gets the outline of the whole mesh, stores it in hexOutlines
	protected void GetHexOutlines()
	{
		// sideHexes is shared across all actors in one rebuild. A second actor inside an already
		// traced region therefore returns false from WalkOutline and adds no outline.
		sideHexes.Clear();
		hexOutlines.Clear();
		foreach(var actor in actors)
		{
			// Init
			firstSideHex = actor.hexPos;
			// Clearing the side makes the first free side found the start of this trace.
			firstSideHexSide = -1;
			List<PolygonPoint> hexOutline = new List<PolygonPoint>();
			
			// Trace it's outline
			if(WalkOutline(hexOutline, actor.hexPos, 0))
				hexOutlines.Add(hexOutline);
		}
	}
	
	// Recursively called for each hex, storing the outline points in hexOutline, reurn false if this has already been done
	protected bool WalkOutline(List<PolygonPoint> hexOutline, Vector2 hex, int startSide)
	{
		// One side index selects both the neighbour and that side's corner and midpoint offsets.
		var neighbors = HexGrid.AxialNeighbors(hex);
		int lastSide = -1;
		
		// Check neighborhood
		for(int side = startSide; side < startSide + 6; side++)
		{
			// Sides wrap around. For example, startSide 4 checks 4, 5, 0, 1, 2 and 3.
			var checkSide = side % 6;
			
			// Reached end of outline
			if(firstSideHexSide == checkSide && firstSideHex == hex)
				return true;
			
			// World position of this hex
			var hexWorldPos = HexGrid.AxialToWorldLocal(hex);

			// Check if space is free, keep tracing the outline
			if(!visionHexes.Contains(neighbors[checkSide]))
			{
				// A neighbour outside the vision set is fog, so this side lies on the boundary and
				// adds its points.
				if(pointDrawMode == FogRendererMeshDrawTypes.Corners || pointDrawMode == FogRendererMeshDrawTypes.Both)
				{
					var pos1 = hexWorldPos + hexCornerOffsets[checkSide * 2];
					hexOutline.Add( new PolygonPoint(pos1.x, -pos1.z));
				}
				
				if(pointDrawMode == FogRendererMeshDrawTypes.MiddleSides || pointDrawMode == FogRendererMeshDrawTypes.Both)
				{
					var pos2 = hexWorldPos + hexCornerOffsets[checkSide * 2 + 1];
					hexOutline.Add( new PolygonPoint(pos2.x, -pos2.z));
				}
				
				// On the first free side of this visit, a hex already in sideHexes before any
				// start was set means the region was traced already, so the outline is dropped.
				if(lastSide == -1 && !sideHexes.Add(hex) && firstSideHexSide == -1)
					return false;
				lastSide = checkSide;
				
				// Make sure this is our first side hex
				if(firstSideHexSide == -1)
				{
					// Records the first boundary side. The check at the top of the loop ends the
					// trace when this hex and side come around again.
					firstSideHexSide = checkSide;
					firstSideHex = hex;
				}
			}
			
			// Space is occupied, stop and walk the outline of that hex.
			else
			{
				// Store the last known corner if we moved
				if(lastSide != -1)
				{
					if(pointDrawMode == FogRendererMeshDrawTypes.Corners || pointDrawMode == FogRendererMeshDrawTypes.Both)
					{
						// Closes the last free side at its end corner before the walk turns into
						// the visible neighbour.
						var cornerStop = hexWorldPos + hexCornerOffsets[lastSide * 2 + 2];
						hexOutline.Add( new PolygonPoint(cornerStop.x, -cornerStop.z));
					}
				}
				// (lastSide + 5) % 6 is one side back. For example, 2 gives 1, and -1, meaning no
				// free side yet, gives 4.
				return WalkOutline(hexOutline, neighbors[checkSide], ((lastSide + 5) % 6));
			}
		}
		// Reached when all six sides are free, as for a lone visible hex, so the outline is
		// complete.
		return true;
	}
}

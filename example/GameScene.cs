/*
 * Builds the whole game scene at construction: the HexSpace, the UI tree, a holder of inactive
 * templates, then the map copies, fog, camera and render-queue objects, wiring each component's
 * fields by hand. The constructor's order matters: BuildPrefabs writes into UnitViewer and
 * HudView, which exist only after BuildUI, and the map is filled by copying templates that
 * BuildPrefabs made. Place copies a template under the map and gives it a hex. Goods, HexObj,
 * Segment, Extension and Label are small builders that all end in Make. The public fields hand
 * these objects to Player and to Program.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The scene, built in code as the scene file and prefabs would hold it. Art is a blank
/// placeholder: empty objects and plain materials. Prefabs wait under an inactive holder, as Unity
/// keeps them out of the scene.
/// </summary>
public class GameScene {

	/// <summary>
	/// ui is the root that Player.Screen reads texts from, and prefabs is the inactive holder of
	/// every template.
	/// </summary>
	public GameObject map, ui, prefabs, topPanel, ticker, roleList, roleSelectScroll, successPanel, lossScreen;
	/// <summary>
	/// Templates under the prefabs holder; the copies made with Place are the ones on the map, and
	/// a copy's values can be changed without touching its template.
	/// </summary>
	public GameObject exilePrefab, beastPrefab, wallPrefab, foodStuffsPrefab, treePrefab, moveArrowPrefab, attackArrowPrefab;
	public HexSpace hexSpace;
	public StartGame startGame;
	public TrackGlobalResources resources;
	public UnitViewer unitViewer;
	public RoleSelectExpand roleSelectExpand;
	public HudView hudView;
	public FogRendererMesh fog;
	public DragMousePerspective cameraControl;
	public SeedWeirdTrees trees;
	public SetRenderQueue renderQueue;
	public SetRenderQueueCanvas renderQueueCanvas;
	/// <summary>
	/// The three exile copies on the map, also handed to the fog as its actors.
	/// </summary>
	public List<HexObject> exiles = new List<HexObject>();
	/// <summary>
	/// Map copies, not templates, so setting a value on one of these leaves its template as it was.
	/// </summary>
	public HexObject foodStuffs, rawMaterials, weapons, wallKit, homeArch, beast, evilArch;
	public List<HexObject> walls = new List<HexObject>();
	public List<HexObject> roads = new List<HexObject>();

	public GameScene () {
		hexSpace = Make("HexSpace", null).AddComponent<HexSpace>();
		// BuildUI must run before BuildPrefabs, which sets rolePickPrefab and foodStuffsPrefab on
		// unitViewer and hudItemPrefab on hudView; those components would still be null otherwise.
		BuildUI();
		BuildPrefabs();

		// The map root is active, unlike the prefabs holder, so copies made under it are among the
		// objects EngineHost runs.
		map = Make("Map", null);
		trees = map.AddComponent<SeedWeirdTrees>();
		trees.treePrefab = treePrefab;
		// The exiles go to hexes (0,0), (1,0) and (2,0), one for each value of q.
		for(int q = 0; q < 3; q++) {
			exiles.Add(Place(exilePrefab, q, 0));
		}
		foodStuffs = Place(foodStuffsPrefab, 0, 0);
		// Only this copy holds 20; the foodStuffsPrefab template keeps the 10 it was made with,
		// and that template is what the unit viewer is given.
		foodStuffs.amount = 20;
		// Goods builds a fresh template under the prefabs holder on each call and Place copies it,
		// so the template is left under the holder.
		wallKit = Place(Goods("Wall kit", GoodsType.StructurePrefab, 3).gameObject, 0, 0);
		// A roleBuildPrefab makes UnitViewer.FillRolePicks offer a Builders pick for this pile,
		// besides the Haulers pick that every pile gets.
		wallKit.roleBuildPrefab = wallPrefab;
		rawMaterials = Place(Goods("Raw materials", GoodsType.RawMaterials, 10).gameObject, 1, 0);
		weapons = Place(Goods("Weapons crate", GoodsType.Weapons, 5).gameObject, 2, 0);

		// The arch is built as a template and then copied to hex (1,1); the ArchSpawn below goes
		// on the copy only.
		homeArch = Place(HexObj("Home arch", HexObjectType.Structure, prefabs).gameObject, 1, 1);
		// Chained assignment: both structure and structureMax become 200, so the arch starts
		// whole.
		homeArch.structure = homeArch.structureMax = 200;
		homeArch.isNativeStructure = true;
		ArchSpawn home = homeArch.gameObject.AddComponent<ArchSpawn>();
		home.unitSpawnPrefab = exilePrefab;
		// These goods templates are left under the inactive holder, where they are not run, and
		// the spawner keeps references to them.
		home.spawnGoodsList.Add(Goods("Food crate", GoodsType.FoodStuffs, 10).gameObject);
		home.spawnGoodsList.Add(Goods("Raw materials crate", GoodsType.RawMaterials, 10).gameObject);
		home.spawnGoodsList.Add(Goods("Weapons crate", GoodsType.Weapons, 5).gameObject);

		beast = Place(beastPrefab, 5, -1);
		evilArch = Place(HexObj("Evil arch", HexObjectType.Structure, prefabs).gameObject, 10, -3);
		evilArch.structure = evilArch.structureMax = 80;
		evilArch.isNativeStructure = true;
		// Unlike the home arch, this spawner makes beasts, is marked evil and is given the success
		// panel that BuildUI built hidden.
		ArchSpawn evil = evilArch.gameObject.AddComponent<ArchSpawn>();
		evil.unitSpawnPrefab = beastPrefab;
		evil.isEvilArch = true;
		evil.successPanel = successPanel;

		// Two walls on the neighbouring hexes (0,-2) and (1,-2).
		walls.Add(Place(wallPrefab, 0, -2));
		walls.Add(Place(wallPrefab, 1, -2));
		// One road template serves both copies placed below.
		GameObject roadPrefab = Road();
		roads.Add(Place(roadPrefab, 3, 1));
		roads.Add(Place(roadPrefab, 3, 2));

		GameObject fogObject = Make("Fog", null);
		fogObject.transform.position = HexGrid.hexWorldOffset;
		fog = fogObject.AddComponent<FogRendererMesh>();
		fog.targetMesh = fogObject.AddComponent<MeshFilter>();
		fog.pointDrawMode = FogRendererMeshDrawTypes.Corners;
		fog.lossScreen = lossScreen;
		fog.hudView = hudView;
		// The fog gets the exiles on the map rather than the exile template.
		fog.actors.AddRange(exiles);

		GameObject pivot = Make("CameraPivot", null);
		// The pivot starts above hex (1,0), the middle of the three exiles, and the camera hangs
		// under it, tilted 75 degrees about the x axis.
		pivot.transform.position = HexGrid.AxialToWorld(new Vector2(1, 0));
		GameObject cameraObject = Make("Camera", pivot);
		cameraObject.AddComponent<Camera>();
		cameraObject.transform.localRotation = Quaternion.Euler(75, 0, 0);
		cameraControl = cameraObject.AddComponent<DragMousePerspective>();
		cameraControl.catchMouse = true;

		GameObject water = Make("Water", null);
		// Two plain materials, and the queues array below has the same count of entries.
		water.AddComponent<MeshRenderer>().sharedMaterials = new Material[] { new Material(), new Material() };
		renderQueue = water.AddComponent<SetRenderQueue>();
		renderQueue.queue = 3000;
		renderQueue.queues = new int[] { 3001, 3002 };
		GameObject overlay = Make("Overlay", ui);
		overlay.AddComponent<CanvasRenderer>();
		renderQueueCanvas = overlay.AddComponent<SetRenderQueueCanvas>();
		renderQueueCanvas.queue = 3100;
	}

	/// <summary>
	/// Builds the UI root and its panels. Labels start with empty text, which Player.Screen skips,
	/// so a value shows only after some component fills it.
	/// </summary>
	void BuildUI () {
		ui = Make("UI", null);
		GameObject startScreen = Make("Start screen", ui);
		startGame = startScreen.AddComponent<StartGame>();
		Label("Title", startScreen, "Exiles. Type start to begin.", Color.white);

		topPanel = Make("Top panel", ui);
		resources = topPanel.AddComponent<TrackGlobalResources>();
		resources.foodStuffs = Label("Foodstuffs", topPanel, "", Color.white);
		resources.rawMaterials = Label("Raw materials", topPanel, "", Color.white);
		resources.weapons = Label("Weapons", topPanel, "", Color.white);

		ticker = Make("Ticker", ui);
		ticker.AddComponent<Text>();
		ticker.AddComponent<UpdateTickText>();

		GameObject viewer = Make("Unit viewer", ui);
		unitViewer = viewer.AddComponent<UnitViewer>();
		unitViewer.health = Label("Health", viewer, "", new Color(1, 0.2f, 0.2f));
		unitViewer.moves = Label("Moves", viewer, "", new Color(0.2f, 0.6f, 1));
		unitViewer.structure = Label("Structure", viewer, "", new Color(0.6f, 0.6f, 0.6f));
		unitViewer.foodReserves = Label("Food reserves", viewer, "", new Color(1, 0.8f, 0.2f));
		unitViewer.rebellion = Label("Madness", viewer, "", new Color(0.8f, 0.2f, 1));
		unitViewer.goodsAmount = Label("Amount", viewer, "", new Color(0.2f, 1, 0.4f));
		unitViewer.foodStuffs = Label("Foodstuffs here", viewer, "", new Color(1, 0.5f, 0));
		unitViewer.button1 = Label("Button 1", viewer, "", Color.white);
		unitViewer.button2 = Label("Button 2", viewer, "", Color.white);
		roleSelectExpand = Make("Role button", viewer).AddComponent<RoleSelectExpand>();
		roleList = Make("Role list", viewer);
		roleSelectScroll = Make("Role select scroll", Make("Panel", roleList));
		// The role list starts hidden. RoleSelectExpand is given it as its panel, and UnitViewer
		// fills the scroll inside it with picks.
		roleList.SetActive(false);
		roleSelectExpand.roleSelectPanel = roleList;
		unitViewer.roleSelectScroll = roleSelectScroll;

		hudView = Make("Hud", ui).AddComponent<HudView>();
		successPanel = Make("Success panel", ui);
		Label("Message", successPanel, "The evil arch has fallen. The exiles are safe.", Color.white);
		// Both end panels start hidden; the success panel goes to the evil arch's spawner and the
		// loss screen to the fog.
		successPanel.SetActive(false);
		lossScreen = Make("Loss screen", ui);
		Label("Message", lossScreen, "All exiles are lost.", Color.white);
		lossScreen.SetActive(false);

		// Player's start command calls startGame.ActivateStuff, which has these three objects to
		// work with.
		startGame.topPanel = topPanel;
		startGame.ticker = ticker;
		startGame.unitViewer = viewer;
	}

	/// <summary>
	/// Builds every template under one holder that is made inactive before anything is added, so
	/// the templates are left out of frames while the holder stays inactive.
	/// </summary>
	void BuildPrefabs () {
		prefabs = Make("Prefabs", null);
		prefabs.SetActive(false);

		moveArrowPrefab = Make("MoveArrow", prefabs);
		MoveArrow moveArrow = moveArrowPrefab.AddComponent<MoveArrow>();
		moveArrow.circle = Make("Circle", moveArrowPrefab);
		moveArrow.rotator = Make("Rotator", moveArrowPrefab);
		moveArrow.arrow = Make("Arrow", moveArrow.rotator);
		moveArrow.cross = Make("Cross", moveArrow.rotator);

		attackArrowPrefab = Make("AttackArrow", prefabs);
		AttackArrow attackArrow = attackArrowPrefab.AddComponent<AttackArrow>();
		attackArrow.targetMark = Make("Target mark", attackArrowPrefab);
		attackArrow.targetMark.AddComponent<MeshRenderer>();
		attackArrow.circleMark = Make("Circle mark", attackArrowPrefab);
		// Registered under its path, so Resources.Load with "AttackArrow" returns this template;
		// the move arrow is instead handed to each exile's UnitControl directly.
		Resources.Register("AttackArrow", attackArrowPrefab);

		GameObject rolePickPrefab = Make("RolePick", prefabs);
		RolePick rolePick = rolePickPrefab.AddComponent<RolePick>();
		rolePick.image = rolePickPrefab.AddComponent<Image>();
		rolePick.role = Label("Role", rolePickPrefab, "", Color.white);
		rolePick.itemText = Label("Item", rolePickPrefab, "", Color.white);
		rolePick.amountText = Label("Amount", rolePickPrefab, "", Color.white);
		// UnitViewer.AddRolePick copies this template into the role scroll and fills its image and
		// its three labels.
		unitViewer.rolePickPrefab = rolePickPrefab;

		GameObject hudItemPrefab = Make("Log", prefabs);
		hudItemPrefab.AddComponent<Text>();
		// HudView copies this template once for each hex that has log lines.
		hudView.hudItemPrefab = hudItemPrefab;

		HexObject exile = HexObj("Exiles", HexObjectType.Unit, prefabs);
		// Exile copies start at full health, 100 of 100, and the unit viewer's first button label
		// shows "Role action".
		exile.health = exile.healthMax = 100;
		exile.button1Name = "Role action";
		exile.gameObject.AddComponent<AudioSource>();
		exile.gameObject.AddComponent<UnitControl>().moveArrowPrefab = moveArrowPrefab;
		exilePrefab = exile.gameObject;

		HexObject beastObject = HexObj("Beast", HexObjectType.Unit, prefabs);
		beastObject.health = beastObject.healthMax = 60;
		beastObject.foodReserves = 0;
		beastObject.deathScream = new AudioClip();
		beastObject.deathScream.length = 1f;
		beastObject.gameObject.AddComponent<AudioSource>();
		beastObject.gameObject.AddComponent<BeastAI>();
		beastPrefab = beastObject.gameObject;

		foodStuffsPrefab = Goods("FoodStuffs", GoodsType.FoodStuffs, 10).gameObject;
		unitViewer.foodStuffsPrefab = foodStuffsPrefab;

		HexObject tree = HexObj("Weird tree", HexObjectType.Structure, prefabs);
		tree.structure = tree.structureMax = 100;
		tree.isNativeStructure = true;
		// The constructor gives this template to SeedWeirdTrees on the map.
		treePrefab = tree.gameObject;

		HexObject wallObject = HexObj("Wall", HexObjectType.Structure, prefabs);
		wallObject.structure = wallObject.structureMax = 50;
		// WallLogic gets twelve side segments, an inner and an outer for each of six sides, and
		// six extensions, each with an Inner child; HexSpace.AddHexObject calls UpdateWall when a
		// wall is added.
		WallLogic wall = wallObject.gameObject.AddComponent<WallLogic>();
		GameObject w = wallObject.gameObject;
		wall.topInner = Segment("Top inner", w); wall.topOuter = Segment("Top outer", w);
		wall.topRightInner = Segment("Top right inner", w); wall.topRightOuter = Segment("Top right outer", w);
		wall.topLeftInner = Segment("Top left inner", w); wall.topLeftOuter = Segment("Top left outer", w);
		wall.bottomInner = Segment("Bottom inner", w); wall.bottomOuter = Segment("Bottom outer", w);
		wall.bottomLeftInner = Segment("Bottom left inner", w); wall.bottomLeftOuter = Segment("Bottom left outer", w);
		wall.bottomRightInner = Segment("Bottom right inner", w); wall.bottomRightOuter = Segment("Bottom right outer", w);
		wall.bottomExtendLeft = Extension("Bottom extend left", w); wall.bottomExtendRight = Extension("Bottom extend right", w);
		wall.bottomLeftExtendLeft = Extension("Bottom left extend left", w); wall.bottomLeftExtendRight = Extension("Bottom left extend right", w);
		wall.bottomRightExtendLeft = Extension("Bottom right extend left", w); wall.bottomRightExtendRight = Extension("Bottom right extend right", w);
		wallPrefab = w;
	}

	/// <summary>
	/// Builds a road template under the holder with a center part and three bottom-side parts;
	/// HexSpace.AddHexObject calls UpdateRoad when a copy is added.
	/// </summary>
	GameObject Road () {
		HexObject roadObject = HexObj("Road", HexObjectType.Structure, prefabs);
		roadObject.structure = roadObject.structureMax = 20;
		RoadLogic road = roadObject.gameObject.AddComponent<RoadLogic>();
		road.center = Make("Center", roadObject.gameObject);
		road.bottom = Make("Bottom", roadObject.gameObject);
		road.bottomLeft = Make("Bottom left", roadObject.gameObject);
		road.bottomRight = Make("Bottom right", roadObject.gameObject);
		return roadObject.gameObject;
	}

	/// <summary>
	/// NGUITools.AddChild puts the copy at the map's local origin and on the map's layer. The copy
	/// then takes the template's name, which Player.Screen prints, and the given axial hex. Nothing
	/// here adds it to HexSpace or moves its transform to that hex.
	/// </summary>
	HexObject Place (GameObject prefab, int q, int r) {
		HexObject hexObject = NGUITools.AddChild(map, prefab).GetComponent<HexObject>();
		hexObject.name = prefab.name;
		hexObject.hexPos = new Vector2(q, r);
		return hexObject;
	}

	/// <summary>
	/// Makes a goods template under the prefabs holder with the given type and amount; each call
	/// makes a new one.
	/// </summary>
	HexObject Goods (string name, GoodsType goodsType, int amount) {
		HexObject goods = HexObj(name, HexObjectType.Goods, prefabs);
		goods.goodsType = goodsType;
		goods.amount = amount;
		return goods;
	}

	/// <summary>
	/// Every hex object gets a child named Visual with a MeshRenderer, stored as its visual.
	/// </summary>
	static HexObject HexObj (string name, HexObjectType type, GameObject parent) {
		HexObject hexObject = Make(name, parent).AddComponent<HexObject>();
		hexObject.type = type;
		hexObject.visual = Make("Visual", hexObject.gameObject);
		hexObject.visual.AddComponent<MeshRenderer>();
		return hexObject;
	}

	static MeshRenderer Segment (string name, GameObject parent) {
		return Make(name, parent).AddComponent<MeshRenderer>();
	}

	/// <summary>
	/// An extension is an empty object that holds one empty child named Inner.
	/// </summary>
	static GameObject Extension (string name, GameObject parent) {
		GameObject extension = Make(name, parent);
		Make("Inner", extension);
		return extension;
	}

	static Text Label (string name, GameObject parent, string text, Color color) {
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		label.color = color;
		return label;
	}

	/// <summary>
	/// With a null parent the object becomes a root of the scene.
	/// </summary>
	static GameObject Make (string name, GameObject parent) {
		GameObject go = new GameObject(name);
		if(parent != null) go.transform.parent = parent.transform;
		return go;
	}
}

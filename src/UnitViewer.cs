using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections.Generic;

/// <summary>
/// The panel of the selected HexObject. It stays current while the selection changes, fills the
/// role list for a selected exile, passes the role buttons on and keeps track of the hover.
/// </summary>
public class UnitViewer : MonoBehaviour {

	public static UnitViewer instance;

	public HexObject selected;

	// The labels keep the colours the scene gives them; log lines use the same colours.
	public Text health;
	public Text moves;
	public Text structure;
	public Text foodReserves;
	public Text rebellion;
	public Text goodsAmount;
	public Text foodStuffs;
	public Text button1;
	public Text button2;

	public GameObject roleSelectScroll;
	public GameObject rolePickPrefab;
	public GameObject foodStuffsPrefab;

	public GameObject hover;
	public HexObject hoverHexObject;
	public PointerEventData hoverEvent;
	public Vector2 hoverHexPos;

	void Awake () {
		instance = this;
	}

	public void SetHexObject (HexObject hexObject) {
		if(selected != null) {
			selected.HexObjectUpdated -= OnHexObjectUpdated;
		}
		selected = hexObject;
		foreach(Transform child in roleSelectScroll.transform) {
			Destroy(child.gameObject);
		}
		if(selected != null) {
			selected.HexObjectUpdated += OnHexObjectUpdated;
			if(selected.type == HexObjectType.Unit && selected.GetComponent<UnitControl>()) {
				FillRolePicks();
			}
		}
		OnHexObjectUpdated(selected);
	}

	void OnHexObjectUpdated (HexObject hexObject) {
		if(hexObject == null) {
			foreach(Text text in new Text[] { health, moves, structure, foodReserves, rebellion, goodsAmount, foodStuffs, button1, button2 }) {
				text.text = string.Empty;
			}
			return;
		}
		health.text = hexObject.health + "/" + hexObject.healthMax;
		moves.text = hexObject.moves + "/" + hexObject.movesMax;
		structure.text = hexObject.structure + "/" + hexObject.structureMax;
		foodReserves.text = hexObject.foodReserves + "/" + hexObject.foodReservesMax;
		rebellion.text = hexObject.rebellion.ToString();
		goodsAmount.text = hexObject.amount.ToString();
		int food = 0;
		foreach(HexObject h in HexSpace.instance.GetHexObjects(hexObject.hexPos)) {
			if(h.type == HexObjectType.Goods && h.goodsType == GoodsType.FoodStuffs) {
				food += h.amount;
			}
		}
		foodStuffs.text = food.ToString();
		button1.text = hexObject.button1Name;
		button2.text = hexObject.button2Name;
	}

	// One pick per role: Builders for each pile here that builds something, Haulers for each
	// pile here, every other role once.
	void FillRolePicks () {
		List<HexObject> hexObjects = HexSpace.instance.GetHexObjects(selected.hexPos);
		foreach(RoleType roleType in System.Enum.GetValues(typeof(RoleType))) {
			if(roleType == RoleType.Builders || roleType == RoleType.Haulers) {
				foreach(HexObject h in hexObjects) {
					if(h.type == HexObjectType.Goods && (roleType == RoleType.Haulers || h.roleBuildPrefab != null)) {
						AddRolePick(roleType, h);
					}
				}
			} else {
				AddRolePick(roleType, null);
			}
		}
	}

	void AddRolePick (RoleType roleType, HexObject hexObject) {
		RolePick rolePick = NGUITools.AddChild(roleSelectScroll, rolePickPrefab).GetComponent<RolePick>();
		rolePick.roleType = roleType;
		rolePick.hexObject = hexObject;
		rolePick.role.text = roleType.ToString();
		rolePick.itemText.text = hexObject != null ? hexObject.name : string.Empty;
		rolePick.amountText.text = hexObject != null ? hexObject.amount.ToString() : string.Empty;
		if(hexObject != null) {
			rolePick.image.sprite = hexObject.iconSprite;
			rolePick.image.color = hexObject.iconColor;
		}
	}

	public void OnRoleButtonClick1 () {
		if(selected != null) selected.OnRoleButtonClick1();
	}

	public void OnRoleButtonClick2 () {
		if(selected != null) selected.OnRoleButtonClick2();
	}

	// ======== HOVER

	public void ProcessHoverEnter (GameObject gameObject, HexObject hexObject, PointerEventData eventData) {
		hover = gameObject;
		hoverHexObject = hexObject;
		hoverEvent = eventData;
		hoverHexPos = HexGrid.WorldToAxialRounded(eventData.worldPosition);
	}

	// The event stays: AttackArrow reads it every frame.
	public void ProcessHoverExit (GameObject gameObject, HexObject hexObject, PointerEventData eventData) {
		if(hover == gameObject) {
			hover = null;
			hoverHexObject = null;
		}
	}
}

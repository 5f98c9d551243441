/*
 * Gives a hex-map object its tick behaviour, role links, update event and log. Start registers it
 * with HexSpace and subscribes to the consume, produce and finish ticks, and OnDestroy undoes
 * both. A unit with a role acts each produce tick, every unit eats each consume tick, and the
 * finish tick destroys goods, structures or units that have run out. SetRole links a unit and its
 * target through roleHexObject and workedBy, and TriggerHexObjectUpdated keeps that link in line
 * with positions before raising HexObjectUpdated.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Collections.Generic;

public class HexObject : MonoBehaviour, IEventSystemHandler, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler {

	public delegate void HexObjectUpdatedHandler(HexObject hexObject);
	/// <summary>
	/// Starts with an empty handler, so HexObjectUpdated can be raised without a null check even
	/// when nothing has subscribed.
	/// </summary>
	public event HexObjectUpdatedHandler HexObjectUpdated = delegate { };

	public Vector2 hexPos = Vector2.zero;
	public int visionRange = 2;

	public GameObject visual;

	public string description;

	public HexObjectType type = HexObjectType.Structure;

	public int health = 0;
	public int healthMax = 0;
	public int rebellion = 0;
	public float moves = 2;
	public float movesMax = 2;
	public int foodReserves = 10;
	public int foodReservesMax = 20;
	public RoleType role = RoleType.Nothing;
	public string button1Name = string.Empty;
	public string button2Name = string.Empty;
	/// <summary>
	/// The object this unit works on. SetRole keeps it paired with that object's workedBy.
	/// </summary>
	public HexObject roleHexObject;

	// structure properties
	public int structure = 0;
	public int structureMax = 0;

	// goods properties
	public int amount = 0;
	public GoodsType goodsType = GoodsType.Libido;
	public HexObject workedBy;


	public Sprite iconSprite;
	public Color iconColor;

	public GameObject roleBuildPrefab;

	public bool isNativeStructure = false;

	public List<HexObjectLogItem> turnLog = new List<HexObjectLogItem>();

	public AudioClip deathScream;
	
	public void Start () {

		HexSpace.instance.AddHexObject(this);

		// (0, 0, 0, 0) is the default of an unassigned Color, so that value is treated as unset
		// and replaced with white.
		if(iconColor == new Color(0f, 0f, 0f, 0f)) {
			iconColor = Color.white;
		}

		HexSpace.instance.TickConsume += OnTickConsume;
		HexSpace.instance.TickProduce += OnTickProduce;
		HexSpace.instance.TickFinish += OnTickFinish;

	}

	void OnDestroy () {
		

		if(workedBy != null) {
			workedBy.SetRole(RoleType.Nothing, null);
		}

		if(UnitViewer.instance.selected == this) {
			UnitViewer.instance.SetHexObject(null);
		}

		HexSpace.instance.RemoveHexObject(this);

		HexSpace.instance.TickConsume -= OnTickConsume;
		HexSpace.instance.TickProduce -= OnTickProduce;
		HexSpace.instance.TickFinish -= OnTickFinish;
	}

	// ======== TICK

	public void OnTickProduce () {
		if(type == HexObjectType.Unit) {
			if(role == RoleType.Guards) {
				// Radius 1 includes the guard's own hex, so units sharing it, the guard included,
				// lose madness too. Each unit loses at most 3 per guard per tick and never drops
				// below 0; for example, rebellion 2 drops by 2.
				List<Vector2> rangeHexes = HexGrid.AxialRange(hexPos, 1);
				foreach(Vector2 range in rangeHexes) {
					List<HexObject> hexObjects = HexSpace.instance.GetHexObjects(range);
					foreach(HexObject h in hexObjects) {
						if(h.type == HexObjectType.Unit) {
							int deRebel = Mathf.Min(h.rebellion, 3);
							h.rebellion -= deRebel;
							if(deRebel > 0) {
								h.AddLog("Guard: -" + deRebel + " Madness", UnitViewer.instance.rebellion.color);
							}
						}
					}
				}
			} else if(role == RoleType.Farmers) {
				HexObject foodStuffs = null;
				List<HexObject> hexObjects = HexSpace.instance.GetHexObjects(hexPos);
				foreach(HexObject h in hexObjects) {
					// Uses the first foodstuff pile on this hex. If there is none, a new pile with
					// amount 0 is created under the same parent and registered.
					if(h.type == HexObjectType.Goods && h.goodsType == GoodsType.FoodStuffs) {
						foodStuffs = h;
						break;
					}
				}
				if(foodStuffs == null) {
					foodStuffs = NGUITools.AddChild(transform.parent.gameObject, UnitViewer.instance.foodStuffsPrefab).GetComponent<HexObject>();
					foodStuffs.hexPos = hexPos;
					// Unity appends "(Clone)" to instantiated names, and the log text below shows
					// this name.
					foodStuffs.name = foodStuffs.name.Replace("(Clone)", string.Empty);
					foodStuffs.amount = 0;

					HexSpace.instance.AddHexObject(foodStuffs);
				}


				foodStuffs.amount += 5;
				foodStuffs.AddLog("Grown: +5 " + foodStuffs.name, UnitViewer.instance.goodsAmount.color);
			}
		}
	}

	public void OnTickConsume () {
		if(type == HexObjectType.Unit) {
			// Allows eating one above foodReservesMax, because one reserve is eaten later in the
			// same tick. With reserves 10, max 20 and a pile of 30, eat is 11, reserves reach 21,
			// then 20 after eating.
			if(foodReserves < (foodReservesMax+1)) {
				List<HexObject> hexObjects = HexSpace.instance.GetHexObjects(hexPos);
				foreach(HexObject h in hexObjects) {
					if(h.type == HexObjectType.Goods && h.goodsType == GoodsType.FoodStuffs) {
						// eat this food
						int eat = Mathf.Min(foodReservesMax - foodReserves + 1, h.amount);
						h.amount -= eat;
						foodReserves += eat;
						if(eat > 0) {
							AddLog("Find: -" + eat + " Foodstuff", UnitViewer.instance.foodStuffs.color);
							AddLog("Keep: +" + eat + " Food reserve", UnitViewer.instance.foodReserves.color);
						}
						h.TriggerHexObjectUpdated();
						if(foodReserves == foodReservesMax) {
							break;
						}
					}
				}
			}
			if(foodReserves > 0) {
				foodReserves--;
				rebellion += 5;
				AddLog("This place: +5 Madness", UnitViewer.instance.rebellion.color);
				AddLog("Eat: -1 Food reserve", UnitViewer.instance.foodReserves.color);
				if(health < healthMax) {
					// Healing and hunger damage are both a tenth of healthMax, rounded. A
					// healthMax below 5 gives 0. Healing stops at healthMax.
					int heal = Mathf.Min(Mathf.RoundToInt(healthMax / 10.0f), healthMax - health);
					health = health + heal;
					AddLog("Ate: +" + heal + " Health", UnitViewer.instance.health.color);
				}
			} else {
				// A tenth of healthMax, rounded, so healthMax 100 loses 10 per tick. Health can
				// fall to 0 or below, which OnTickFinish treats as death.
				int dmg = Mathf.RoundToInt(healthMax / 10.0f);
				health -= dmg;
				AddLog("Hunger: -" + dmg + " Health", UnitViewer.instance.health.color);
				rebellion = rebellion + 10;
				AddLog("Hunger: +10 Madness", UnitViewer.instance.rebellion.color);
			}

			if(rebellion < 0) {
				rebellion = 0;
			} else if(rebellion > 100) {
				SetRole(RoleType.Nothing, null);
				if(GetComponent<UnitControl>()) {
					// Make rebellion
					Destroy(GetComponent<UnitControl>());
					gameObject.AddComponent<BeastAI>();
					MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
					foreach(MeshRenderer mr in meshRenderers) {
						mr.material.color = Color.red;
					}
					name = "Crazed Exiles";
					AddLog("Exiles went crazy!", Color.white);
					TriggerHexObjectUpdated();
				}
			}
		}
	}

	public void OnTickFinish () {
		if(type == HexObjectType.Goods) {
			if(amount <= 0) {
				if(deathScream != null && GetComponent<AudioSource>() != null) {
					GetComponent<AudioSource>().PlayOneShot(deathScream);
				}
				Destroy(gameObject);
			}

		} else if(type == HexObjectType.Structure) {
			if(structure <= 0) {
				if(deathScream != null && GetComponent<AudioSource>() != null) {
					GetComponent<AudioSource>().PlayOneShot(deathScream);
				}
				Destroy(gameObject);
			}
		} else if(type == HexObjectType.Unit) {
			if(health <= 0) {
				if(deathScream != null && GetComponent<AudioSource>() != null) {
					GetComponent<AudioSource>().PlayOneShot(deathScream);
					// Destruction waits 1.5 times the clip length, through a Go tween, so the
					// sound can play. Goods and structures are destroyed at once.
					Go.to(this, deathScream.length * 1.5f, new GoTweenConfig().onComplete(x => {
						Destroy(gameObject);
					}));
				} else {
					Destroy(gameObject);
				}
			}
		}

		// Destroy takes effect after the current frame, so listeners still get the final values.
		TriggerHexObjectUpdated();
	}

	/// <summary>
	/// Passing RoleType.Nothing and null clears the role. The old target is unlinked first, then
	/// the new one is linked, and each changed object raises its update.
	/// </summary>
	public void SetRole(RoleType role, HexObject roleHexObject) {
		// Unity's overloaded null test treats a destroyed object as null, so a destroyed old
		// target is skipped.
		if(this.roleHexObject != null && this.roleHexObject) {
			this.roleHexObject.workedBy = null;
			this.roleHexObject.TriggerHexObjectUpdated();
		}

		this.role = role;
		this.roleHexObject = roleHexObject;

		if(this.roleHexObject != null) {
			this.roleHexObject.workedBy = this;
			this.roleHexObject.TriggerHexObjectUpdated();
		}

		TriggerHexObjectUpdated();
	}

	public void OnPointerClick (PointerEventData eventData) {
		UnitViewer.instance.SetHexObject(this);
	}

	public void TriggerHexObjectUpdated () {
		
		if(visual != null && type == HexObjectType.Goods) {
			visual.SetActive(workedBy == null);
		}

		// Process worked by
		if(roleHexObject != null && roleHexObject.hexPos != hexPos) {
			if(roleHexObject.type == HexObjectType.Goods) {
				HexSpace.instance.MoveHexObject(roleHexObject, hexPos);
			} else if(roleHexObject.type == HexObjectType.Structure) {
				SetRole(RoleType.Nothing, null);
			}
		}
		
		HexObjectUpdated(this);
	}

	/// <summary>
	/// Stamps the entry with HexSpace.tickNr and this object's current hex, keeps it in turnLog,
	/// and sends it to HudView.
	/// </summary>
	public void AddLog (string text, Color color, float expire = 0) {
		HexObjectLogItem hol = new HexObjectLogItem();
		hol.text = text;
		hol.color = color;
		hol.expire = expire;
		hol.hexObject = this;
		hol.hexPos = hexPos;
		hol.turn = HexSpace.instance.tickNr;
		turnLog.Add(hol);

		HudView.instance.AddLogAtHex(hol);
	}

	// ======== ROLES

	public void OnRoleButtonClick1 () {
		if(role == RoleType.Builders) {
			if(roleHexObject != null && roleHexObject.roleBuildPrefab != null) {
				// Builds the worked object's prefab at this unit's hex, spending one of its amount
				// and one move.
				HexObject building = NGUITools.AddChild(transform.parent.gameObject, roleHexObject.roleBuildPrefab).GetComponent<HexObject>();
				HexSpace.instance.MoveHexObject(building, hexPos);
				building.name = building.name.Replace("(Clone)", string.Empty);
				roleHexObject.amount--;
				moves--;
				AddLog("Build: -1 Action", UnitViewer.instance.moves.color, 1f);
				
				roleHexObject.TriggerHexObjectUpdated();

				TriggerHexObjectUpdated();
				// Runs that object's finish check at once, so an amount brought to 0 is removed
				// now rather than at the next finish tick.
				roleHexObject.OnTickFinish();
			}
		} else if(role == RoleType.Guards) {
			AttackArrow attackArrow = NGUITools.AddChild(transform.parent.gameObject, Resources.Load("AttackArrow") as GameObject).GetComponent<AttackArrow>();
			attackArrow.originObj = this;
			attackArrow.transform.position = HexGrid.AxialToWorld(hexPos);
		} else if(role == RoleType.Haulers) {
			SetRole(RoleType.Nothing, null);
		}
	}

	public void OnRoleButtonClick2 () {
		
	}





	// ======== HOVER

	public void OnPointerEnter(PointerEventData eventData) {
		UnitViewer.instance.ProcessHoverEnter(gameObject, this, eventData);
	}

	public void OnPointerExit(PointerEventData eventData) {
		UnitViewer.instance.ProcessHoverExit(gameObject, this, eventData);
	}

}

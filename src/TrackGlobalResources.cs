/*
 * Sums all goods held by hex objects into three on-screen counters once each tick finishes, and
 * counts units' food reserves toward the food total.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Scavenger.Tools;

public class TrackGlobalResources : MonoBehaviour
{
    public Text foodStuffs;
    public Text rawMaterials;
    public Text weapons;

    public void Start()
    {
        // Subscribing in Start and unsubscribing in OnDestroy ties the handler to this component's
        // lifetime.
        HexSpace.instance.TickFinish += OnTickFinish;
    }

    private void OnDestroy()
    {
        HexSpace.instance.TickFinish -= OnTickFinish;
    }

    public void OnTickFinish()
    {
        int foodStuffsAmount = 0;
        int rawMaterialsAmount = 0;
        int weaponsAmount = 0;
        // Each object falls into at most one branch, so goods of any other type and units without
        // UnitControl add nothing.
        foreach(HexObject hexObject in HexSpace.instance.objects)
        {
            if (hexObject.type == HexObjectType.Goods &&
                hexObject.goodsType == GoodsType.FoodStuffs)
            {
                foodStuffsAmount += hexObject.amount;
            }
            else if (hexObject.type == HexObjectType.Goods &&
                hexObject.goodsType == GoodsType.RawMaterials)
            {
                rawMaterialsAmount += hexObject.amount;
            }
            else if (hexObject.type == HexObjectType.Goods &&
                hexObject.goodsType == GoodsType.Weapons)
            {
                weaponsAmount += hexObject.amount;
            }
            else if (hexObject.type == HexObjectType.Unit &&
                (hexObject.GetComponent<UnitControl>() != null))
            { 
               // Only units driven by UnitControl contribute, and their food reserves are added to
               // the food counter rather than shown on their own.
               foodStuffsAmount += hexObject.foodReserves;
            }
        }

        // update numbers
        foodStuffs.text = foodStuffsAmount.ToString();
        rawMaterials.text = rawMaterialsAmount.ToString();
        weapons.text = weaponsAmount.ToString();
    }
}

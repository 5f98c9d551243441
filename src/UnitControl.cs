/*
 * Lets the player drag a unit onto an adjacent hex to move it, spending one move per step, and
 * refills its moves on each production tick. Starting a drag spawns a move-arrow child that shows
 * only its circle. Each drag update points the arrow at the neighbouring hex under the pointer and
 * records that hex as the target. Ending the drag removes the arrow and moves the unit there if it
 * has moves left.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class UnitControl : MonoBehaviour, IBeginDragHandler, IEndDragHandler, IDragHandler
{
    public HexObject hexObject;
    public MoveArrow moveArrow;
    public GameObject moveArrowPrefab;
    public Vector2 moveToArrowLoc;

    public void Awake()
    {
        hexObject = GetComponent<HexObject>();
    }

    public void Start()
    {
        HexSpace.instance.TickProduce += OnTickProduce;
    }

    void OnDestroy()
    {
        HexSpace.instance.TickProduce -= OnTickProduce;
    }

    #region custom calls

    public void OnTickProduce()
    {
        // refresh amount of moves
        hexObject.moves = hexObject.movesMax;
        // Notifies listeners so that displays show the refilled moves.
        hexObject.TriggerHexObjectUpdated();
    }
    
    #endregion

    #region event handlers

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (!HexSpace.instance.enabled) return;
        moveArrow = NGUITools.AddChild(
            gameObject, moveArrowPrefab
        ).GetComponent<MoveArrow>();

        moveArrow.circle.SetActive(true);
        moveArrow.arrow.SetActive(false);
        moveArrow.cross.SetActive(false);

        moveToArrowLoc = hexObject.hexPos;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!HexSpace.instance.enabled) return;
        Destroy(moveArrow.gameObject);
        // The target still equals the current position when the pointer is not over a neighbour,
        // so nothing moves and no move is spent.
        if (moveToArrowLoc != hexObject.hexPos && hexObject.moves >= 1)
        {
            HexSpace.instance.MoveHexObject(hexObject, moveToArrowLoc);
            moveToArrowLoc = hexObject.hexPos;
            hexObject.moves -= 1;
            hexObject.AddLog(
                "-1 Action", UnitViewer.instance.moves.color, 1.0f
            );
            hexObject.TriggerHexObjectUpdated();
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (!HexSpace.instance.enabled) return;
        // reassign new direction arrow from circle to chosen direction
        Vector2 whereMouse = HexGrid.WorldToAxialRounded(eventData.worldPosition);
        Vector2[] nearHexagons = HexGrid.AxialNeighbors(hexObject.hexPos);
        int index = 0;

        moveToArrowLoc = hexObject.hexPos;
        moveArrow.arrow.SetActive(false);
        moveArrow.cross.SetActive(false);
        foreach (Vector2 hex in nearHexagons)
        {
            if (hex == whereMouse)
            {
                // Each neighbour index turns the arrow 60 degrees further: index 0 gives -30 and
                // index 2 gives 90.
                moveArrow.rotator.transform.eulerAngles =
                    new Vector3(0, index * 60 - 30, 0);
                // With no moves left the arrow still shows, with a cross over it, and OnEndDrag
                // then refuses the move.
                if (hexObject.moves < 1)
                    moveArrow.cross.SetActive(true);
                moveArrow.arrow.SetActive(true);
                moveToArrowLoc = hex;
                break;
            }
            index++;
        }
    }

    #endregion
}

/*
 * Shows the tick count as years, at ten ticks per year.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpdateTickText : MonoBehaviour
{
    void Start()
    {
        HexSpace.instance.TickFinish += OnTickFinish;
    }
    
    void OnTickFinish()
    {
        GetComponent<Text>().text = "Year " + HexSpace.instance.tickNr / 10.0f;
    }
}

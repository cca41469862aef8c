/*
 * Holds an alerted flag that getAlert sets and nothing here clears.
 */
using UnityEngine;

public class TerroristController : MonoBehaviour {

    public bool isAlerted;

    public void getAlert()
    {
        isAlerted = true;
    }
}

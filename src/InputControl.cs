/*
 * Sends the player's navigation agent toward a given transform's current position.
 */
using UnityEngine;
using UnityEngine.AI;

public class InputControl : MonoBehaviour {

    public void SetPlayerDest(Transform destination)
    {
        GetComponent<NavMeshAgent>().SetDestination(destination.position);
    }
}

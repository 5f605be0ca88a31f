/*
 * Activates one random vehicle from the list at start; an empty list fails.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomVehTurnon : MonoBehaviour
{
    public List<GameObject> listOfVeh; //All vehicle prefabs

    private void Start()
    {
        listOfVeh[Random.Range(0, listOfVeh.Count)].SetActive(true);
    }
}

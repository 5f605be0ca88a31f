/*
 * Hands the player a replacement part when they touch this trigger. Each frame it asks the scene's
 * WhatPartMissing object for the missing part. It then matches that part's type to one of three
 * item prefabs. When a player with empty hands touches it, it spawns that prefab, passes it to the
 * player's controller and flags the parent NPC vehicle as dead. Either PlayerController or
 * PlayerController2 is accepted, and PlayerController is checked first.
 */
using UnityEngine;

public class CheckWhatPartsToGive : MonoBehaviour
{
    public WhatPartMissing missingChecker;
    public GameObject itemPrefab1;
    public GameObject itemPrefab2;
    public GameObject itemPrefab3;
    
    public GameObject spawnableObject;
    // Start is called before the first frame update
    void Start()
    {
        // Start needs an object tagged "partchecker" that carries WhatPartMissing; the first one
        // found is used.
        missingChecker = GameObject.FindGameObjectWithTag("partchecker").GetComponent<WhatPartMissing>();
    }

    // Update is called once per frame
    void Update()
    {
        spawnableObject = missingChecker.GetMissingPart();
        if (spawnableObject == null)
        {
            spawnableObject = missingChecker.GetMissingPart();
        }
        if (spawnableObject != null)
        {
            // If the part's Repair type matches none of the three prefabs, spawnableObject stays
            // as the missing part object itself, and that object is what gets instantiated on
            // contact.
            if (spawnableObject.GetComponent<Repair>().itemType == itemPrefab1.GetComponent<ItemTypes>().itemType)
            {
                spawnableObject = itemPrefab1;
            } else if (spawnableObject.GetComponent<Repair>().itemType == itemPrefab2.GetComponent<ItemTypes>().itemType)
            {
                spawnableObject = itemPrefab2;
            } else if (spawnableObject.GetComponent<Repair>().itemType == itemPrefab3.GetComponent<ItemTypes>().itemType)
            {
                spawnableObject = itemPrefab3;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        { 
            var playerScript = other.GetComponent<PlayerController>();
            var playerScript2 = other.GetComponent<PlayerController2>();
            if (playerScript != null)
            {
                if (playerScript.toolInHand == false)
                {
                    if (spawnableObject)
                    {
                        // The spawned copy's tag is passed along so the controller can tell which
                        // kind of item it received.
                        GameObject tempObject = Instantiate(spawnableObject);
                        playerScript.GetHitData(tempObject.gameObject.tag, tempObject);
                        // Assumes this trigger sits directly under an object that has an
                        // NPCVehicle component.
                        gameObject.transform.parent.gameObject.GetComponent<NPCVehicle>().isDead = true;
                    }
                    
                }
            }
            else
            {
                if (playerScript2 != null)
                {
                    if (playerScript2.toolInHand == false)
                    {
                        if (spawnableObject)
                        {
                            GameObject tempObject = Instantiate(spawnableObject);
                            playerScript2.GetHitData(tempObject.gameObject.tag, tempObject);
                            gameObject.transform.parent.gameObject.GetComponent<NPCVehicle>().isDead = true;
                        }
                    
                    }
                }
            }
        }
    }
}

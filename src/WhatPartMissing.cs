/*
 * Treats a car part as missing while its MeshRenderer is disabled and drives the car Animator from
 * that. Update counts missing parts and sets SwayAmount. LateUpdate raises a drop or fly bool,
 * with a sound and shake, for each newly missing part, and clears one when a part returns.
 * shownMissing records which parts the Animator already reflects. Each listed part needs both a
 * MeshRenderer and a Repair.
 */
using System.Collections.Generic;
using UnityEngine;

public class WhatPartMissing : MonoBehaviour
{
    public List<GameObject> listOfParts;
    public List<GameObject> listOfParts2;

    public Animator carAnim;
    HashSet<GameObject> shownMissing = new HashSet<GameObject>();
    /// <summary>
    /// Scans in list order and returns the first part whose mesh is hidden, or null if all are
    /// showing.
    /// </summary>
    public GameObject GetMissingPart()
    {
        foreach (GameObject obj in listOfParts)
        {
            if (!obj.GetComponent<MeshRenderer>().enabled)
            {
                return obj;
            }
        }
        return null;
    }

    void ShakeCamera()
    {
        GetComponent<AudioSource>().Play();
        // The sound plays on every call, but a new shake starts only if none is running on the
        // main camera, so drops in the same moment don't stack shakes.
        if (Camera.main.GetComponent<EZCameraShake.CameraShaker>().ShakeInstances.Count < 1)
            Camera.main.GetComponent<EZCameraShake.CameraShaker>().ShakeOnce(1f, 1f, .25f, 0.25f);

    }

    private void Update()
    {
        int counter = 0;
        foreach (GameObject obj in listOfParts)
        {
            if (!obj.GetComponent<MeshRenderer>().enabled)
            {
                ++counter;
            }
        }

        // Missing counts map to sway values: 1 or 2 give 0.1, 3 gives 0.3, 4 gives 0.5, 5 or 6
        // give 0.9, and more than 6 gives 0. With none missing, no branch runs and SwayAmount
        // keeps its last value.
        if (counter > 6)
            carAnim.SetFloat("SwayAmount", 0);

        else if (counter > 4)
        {
            carAnim.SetFloat("SwayAmount", .9f);
        }
        else if (counter > 3)
        {
            carAnim.SetFloat("SwayAmount", .5f);
        }
        else if (counter > 2)
        {
            carAnim.SetFloat("SwayAmount", .3f);
        }
        else if (counter > 0)
        {
            carAnim.SetFloat("SwayAmount", .1f);
        }
    }

    private void LateUpdate()
    {
        // Runs every frame. Each part that has gone missing since the last pass sets the first bool
        // of its kind that is still false, with a shake. Each part that is back clears the first one
        // that is set.
        foreach (GameObject obj in listOfParts)
        {
            // HashSet.Add returns false for a part already recorded, so a part that stays missing
            // acts only on the frame it first goes missing.
            if (!obj.GetComponent<MeshRenderer>().enabled && shownMissing.Add(obj))
            {
                // Wheels fill Wheel1Drop through Wheel4Drop in order. A fifth missing wheel, with
                // all four already set, changes nothing but is still recorded.
                if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.wheel)
                {
                    if (!carAnim.GetBool("Wheel1Drop"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Wheel1Drop", true);
                    }
                    else if (!carAnim.GetBool("Wheel2Drop"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Wheel2Drop", true);
                    }
                    else if (!carAnim.GetBool("Wheel3Drop"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Wheel3Drop", true);
                    }
                    else if (!carAnim.GetBool("Wheel4Drop"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Wheel4Drop", true);
                    }
                }
                else if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.door)
                {
                    // Doors have one bool and backdoors two, and the shake plays only when a bool
                    // actually flips.
                    if (!carAnim.GetBool("Door1Fly"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Door1Fly", true);
                    }
                }
                else if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.backdoor)
                {
                    if (!carAnim.GetBool("Door2Fly"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Door2Fly", true);
                    }
                    else if (!carAnim.GetBool("Door3Fly"))
                    {
                        ShakeCamera();
                        carAnim.SetBool("Door3Fly", true);
                    }
                }

            }
            else if (obj.GetComponent<MeshRenderer>().enabled == true && shownMissing.Remove(obj))
            {
                // Remove succeeds only for a recorded part. A restored part clears the lowest set
                // bool of its kind, not necessarily the one it raised: with wheels in 1 and 2,
                // restoring either leaves Wheel2Drop set. Restoring never shakes.
                if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.wheel)
                {

                    if (carAnim.GetBool("Wheel1Drop"))
                    {
                        carAnim.SetBool("Wheel1Drop", false);
                    }
                    else if (carAnim.GetBool("Wheel2Drop"))
                    {
                        carAnim.SetBool("Wheel2Drop", false);
                    }
                    else if (carAnim.GetBool("Wheel3Drop"))
                    {
                        carAnim.SetBool("Wheel3Drop", false);
                    }
                    else if (carAnim.GetBool("Wheel4Drop"))
                    {
                        carAnim.SetBool("Wheel4Drop", false);
                    }
                }
                else if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.door)
                {
                    if (carAnim.GetBool("Door1Fly"))
                    {
                        carAnim.SetBool("Door1Fly", false);
                    }
                }
                else if (obj.GetComponent<Repair>().itemType == ItemTypes.Item.backdoor)
                {
                    if (carAnim.GetBool("Door2Fly"))
                    {
                        carAnim.SetBool("Door2Fly", false);
                    }
                    else if (carAnim.GetBool("Door3Fly"))
                    {
                        carAnim.SetBool("Door3Fly", false);
                    }
                }

            }
        }
    }




}

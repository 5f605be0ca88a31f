/*
 * Keeps the list of wheels still on the car, which Repair fills through the static instance. A
 * countdown runs only while that list is empty, and any wheel being present resets countDown to
 * its inspector value. It also switches both players' control on or off together.
 */
using System.Collections.Generic;
using UnityEngine;

public class WheelManager : MonoBehaviour
{
    public List<Repair> wheels;
    public static WheelManager instance;
    [SerializeField]
    private float countDown;
    private float originalCD;

    [SerializeField]
    private GameObject particle1;
    [SerializeField]
    private GameObject particle2;
    [SerializeField]
    private PlayerController player1;
    [SerializeField]
    private PlayerController2 player2;
    private bool startCD = false;

    private void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        originalCD = countDown;
    }

    // Update is called once per frame
    void Update()
    {
        // countDown drops by frame time only while startCD is set. Any frame without it restores
        // the starting value, so the count never resumes partway.
        if (startCD)
            countDown -= Time.deltaTime;
        else
        {
            countDown = originalCD;
        }
    }

    public void RemoveWheel(Repair currentWheel)
    {
        for (int i = 0; i < wheels.Count; i++)
        {
            
            if (currentWheel == wheels[i])
                wheels.Remove(wheels[i]);

            // CheckCar runs on each pass, and an empty list skips the loop, so startCD is then
            // left as it was.
            CheckCar();

            if (i == 1)
                particle1.SetActive(false) ;
            else if(i == 2)
                particle2.SetActive(false);
        }
    }

    public void ReturnControl()
    {

        player1.control = true;
        player2.control = true;
    }
    public void RemoveControl()
    {
        player1.control = false;
        player2.control = false;
    }

    public void AddWheel(Repair currentWheel)
    {       
        // Contains stops a repaired wheel from being listed twice, and CheckCar then clears
        // startCD because the list is no longer empty.
        if (!wheels.Contains(currentWheel))
            wheels.Add(currentWheel);
        CheckCar();
    }

    private void CheckCar()
    {
        if (wheels.Count == 0)
        {
            startCD = true;
           
        }
        else
            startCD = false;
    }
}

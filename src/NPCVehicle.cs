/*
 * Drives a vehicle over the NavMesh toward destinations and speeds given through its setters.
 * While its type is Patrol, LateUpdate counts a timer down. When the timer runs out, it asks
 * AllVehicleManager for a random speed-up, slow-down or turn, passing the checkpoint id last
 * entered. Setting isDead plays the sound once and sends the vehicle spinning toward a point far
 * off the road.
 */
using UnityEngine;
using UnityEngine.AI;
public class NPCVehicle : MonoBehaviour
{
    NavMeshAgent agent;
    [SerializeField] private VehicleType vehicleType;
    [SerializeField] private int vehSpeed = 10;
    [SerializeField] private float timer;
    bool reached;
    float rotationSpeed = 150;

    bool check2;

    private void Awake()
    {
        if (!agent)
        {
            agent = GetComponent<NavMeshAgent>();
        }
        agent.enabled = true;
        theManager = GameObject.FindGameObjectWithTag("VehManager").GetComponent<AllVehicleManager>();
        agent.speed = 10;
        // Zero angular speed keeps the agent from turning the body toward its path.
        agent.angularSpeed = 0;
    }

    public void SetVehType(VehicleType type)
    {
        vehicleType = type;
    }

    public void SetVehSpeed(int speed)
    {
        vehSpeed = speed;
        agent.speed = speed;
    }
    public void SetVehTypeAndLocation(VehicleType type, Vector3 position)
    {
        SetVehType(type);
        agent.SetDestination(position);
    }

    public void SetStationaryWaitValue(float num)
    {
        timer = num;
    }
    float timer2;
    public int whichIDAmIAt;
    public bool newEventMovement;

    public bool isDead;
    bool blownUp;

    public AllVehicleManager theManager;

    private void Update()
    {
        if (isDead)
        {
            if (!blownUp)
            {
                GetComponent<AudioSource>().Play();
                blownUp = true;
            }
            // This runs every frame while the vehicle is dead, so the destination is reset each
            // time.
            SetVehTypeAndLocation(VehicleType.DeadVehicle, new Vector3(-100, 50, -150));
            transform.Rotate(new Vector3(1, 1, 1) * rotationSpeed * Time.deltaTime);
        }
        if (vehicleType == VehicleType.DeadVehicle)
        {
            // Keeps the current x but holds the height at 50 and z at -150.
            agent.SetDestination(new Vector3(agent.destination.x, 50, -150));
        }
    }

    private void LateUpdate()
    {
        if (Vector3.Distance(agent.destination, transform.position) < .1f)
        {
            // Arriving within 0.1 units clears the type, which also stops Patrol from arming new
            // events.
            SetVehType(VehicleType.NONE);
        }

        if(!newEventMovement)
        {
            if(vehicleType == VehicleType.Patrol)
            {
                newEventMovement = true;
            }
        }

        if(newEventMovement)
        {
            timer -= Time.deltaTime;
            if(timer <= 0)
            {              
                newEventMovement = false;
                // Random.Range with ints excludes the upper bound, so each roll is 0 or 1. Half
                // the time the vehicle turns; otherwise it speeds up or slows down, a quarter of
                // the time each.
                if(Random.Range(0, 2) == 1)
                {
                    if(Random.Range(0, 2) == 1)
                    {
                        theManager.MakeVehicleSpeedOut(this);
                    }
                    else
                    {
                        theManager.MakeVehicleSlowOut(this);
                    }
                }
                else
                {
                    theManager.IWantToTurnGiveDirection(whichIDAmIAt, this);
                }
                // The next event follows 2 to 4 seconds later, and the flag rearms on the next
                // frame if the type is still Patrol.
                timer = Random.Range(2f, 4f);
            }
        }
    }

    private void SpinOutOfMap()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.GetComponent<CheckpointChecker>())
        {
            whichIDAmIAt = other.GetComponent<CheckpointChecker>().idNumber; 
        }
    }
}

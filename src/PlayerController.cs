/*
 * Moves the player through the Rigidbody and mirrors each movement state onto two animators. A V
 * press casts short rays forward, right and left, and the tag of the first hit decides the action:
 * pick up a tool, strike a repair, or mark a vehicle dead. Walking into a tool also picks it up.
 * Repairs count hits with the held tool, and at the required number they call AddSpeed on
 * GameManager and TileManager. While control is false, the body eases back to its starting
 * rotation instead of moving.
 */
using UnityEngine;
using System;
public class PlayerController : MonoBehaviour
{
    [Header("Player movement & rotation")]
    [SerializeField, Range(1, 10)] private int moveSpeed; //Sets the movespeed of the player

    float moveX, moveZ;
    Vector3 tempVector;

    [SerializeField, Range(1, 360)] private int rotSpeed; //Sets the how fast the player turns in world space

    [Space(5)]
    [Header("Hand Item"), SerializeField] private MeshFilter itemMesh;
    [SerializeField, Tooltip("Debug for checking tool is in hand")]
    public bool toolInHand;

    [SerializeField] Animator playerAnimator;
    [SerializeField] private Animator pmdAnimator;

    [Space(5), SerializeField]
    private LayerMask hitLayer;

    #region On trigger RayCheck
    /// <summary>
    /// Kept from the last raycast so Attack can read the vehicle that was hit.
    /// </summary>
    RaycastHit hit;
    /// <summary>
    /// Counts hits toward the current repair; it is not tied to one part and resets only when a
    /// repair finishes.
    /// </summary>
    int currentHit;
    int hitToRepair;
    Repair repair;
    ItemTypes itemAttribute; 
    #endregion

    [HideInInspector]
    public bool control;
    float originalYRot;
    Rigidbody rb;
    /// <summary>
    /// Rotation captured in Start, which FixedUpdate returns to while control is off.
    /// </summary>
    Quaternion originalRot;
    bool vKeyPressed;
    private void Start()
    {
        if (!rb)
        {
            rb = GetComponent<Rigidbody>();
        }
        originalRot = transform.rotation;
        control = true;
    }

    /// <summary>
    /// A V press is read every frame and acted on once, at the next physics step.
    /// </summary>
    private void Update()
    {
        if (control && Input.GetKeyDown(KeyCode.V))
            vKeyPressed = true;
    }

    private void FixedUpdate()
    {
        if (control)
        {
            moveX = Input.GetAxis("Horizontal");
            moveZ = Input.GetAxis("Vertical");
            Move(moveSpeed, rotSpeed);

            if (vKeyPressed)
            {
                vKeyPressed = false;
                // Rays are tried in the order forward, right, left, each 4 units long and only
                // against hitLayer; the first hit wins and the remaining rays are skipped.
                if (Physics.Raycast(transform.position, transform.forward, out hit, 4, hitLayer)) //Raycasts in front of the object
                {
                    GetHitData(hit.transform.gameObject.tag, hit.transform.gameObject);
                    return;
                }
                if (Physics.Raycast(transform.position, transform.right, out hit, 4, hitLayer)) //Raycasts right
                {
                    GetHitData(hit.transform.gameObject.tag, hit.transform.gameObject);
                    return;
                }
                if (Physics.Raycast(transform.position, -transform.right, out hit, 4, hitLayer)) //Raycasts left
                {
                    GetHitData(hit.transform.gameObject.tag, hit.transform.gameObject);
                    return;
                }
                Debug.LogFormat("Hit <color=red>Nothing</color>");
            }
        }
        else
        {
            // Quaternion.Lerp clamps its factor to 1, so at a fixed step of 0.02 any rotSpeed of
            // 50 or more snaps straight back in one step. A rotSpeed of 10 closes a fifth of the
            // gap per step.
            transform.rotation = Quaternion.Lerp(transform.rotation, originalRot, Time.deltaTime * rotSpeed);
        }
    }
    private void Move(int moveSpeed, int rotSpeed)
    {
        // Horizontal input drives the front and back states, and vertical input drives left and
        // right; a state is cleared only when its axis is back at zero.
        if (moveX > 0)
        {
            playerAnimator.SetBool("TriggerToFront", true);
            pmdAnimator.SetBool("TriggerToFront", true);
        }
        else if (moveX < 0)
        {
            playerAnimator.SetBool("TriggerToBack", true);
            pmdAnimator.SetBool("TriggerToBack", true);
        }
        else
        {
            playerAnimator.SetBool("TriggerToFront", false);
            playerAnimator.SetBool("TriggerToBack", false);
            pmdAnimator.SetBool("TriggerToFront", false);
            pmdAnimator.SetBool("TriggerToBack", false);
        }

        if (moveZ > 0)
        {
            playerAnimator.SetBool("TriggerToLeft", true);
            pmdAnimator.SetBool("TriggerToLeft", true);
        }
        else if (moveZ < 0)
        {
            playerAnimator.SetBool("TriggerToRight", true);
            pmdAnimator.SetBool("TriggerToRight", true);
        }
        else
        {
            playerAnimator.SetBool("TriggerToRight", false);
            playerAnimator.SetBool("TriggerToLeft", false);
            pmdAnimator.SetBool("TriggerToRight", false);
            pmdAnimator.SetBool("TriggerToLeft", false);
        }

        // While the road moves, the player slides along world X and Z. While the road is stopped,
        // input steers like a vehicle in the branch below.
        if (GameManager.instance.RoadSpeed != 0)
        {
           tempVector = new Vector3(moveX, 0, moveZ);
           
            // Normalizing gives any nonzero input full speed and keeps diagonals from being
            // faster; moveSpeed 5 at a 0.02 step moves 0.1 units.
            tempVector = tempVector.normalized * moveSpeed * Time.deltaTime;

            rb.MovePosition(transform.position + tempVector);
        }
        else
        {
            // Vertical input drives along the facing direction, and horizontal input turns at
            // rotSpeed degrees per second.
            transform.Translate(Vector3.forward * moveSpeed * moveZ * Time.deltaTime);
            transform.Rotate(0, moveX * Time.deltaTime * rotSpeed, 0);
        }
    }
    public void GetHitData(string info, GameObject infoName)
    {
        Debug.LogFormat("Hit <color=blue>{0}</color>", info);
        // Tags not listed here are only logged.
        switch (info)
        {
            case "tool":
                GetTool(infoName); break;
            case "repair":
                Repair(infoName);break;
            case "police":
                Attack();break;
        }
    }
    void GetTool(GameObject info)
    {
        // Each pickup reports and copies the type and look of the tool it was given.
        itemAttribute = info.GetComponent<ItemTypes>();
        // If a tool is already held, the new one stays in the scene and the held look is
        // unchanged, but itemAttribute now points at the new one.
        if (!toolInHand)
        {
            toolInHand = true;
            itemMesh.mesh = itemAttribute.GetComponent<MeshFilter>().mesh;
            itemMesh.GetComponent<Renderer>().material = itemAttribute.GetComponent<Renderer>().material;
            Destroy(info.gameObject);
            playerAnimator.SetBool("TriggerHold", true);
        }
        // Every branch only logs the type.
        switch (itemAttribute.itemType)
        {
            case ItemTypes.Item.wheel:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
            case ItemTypes.Item.door:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
            case ItemTypes.Item.engine:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
            case ItemTypes.Item.cable:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
            case ItemTypes.Item.headlight:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
            case ItemTypes.Item.sidemirror:
                Debug.LogFormat("Item type is: <color=yellow>{0}</color>", itemAttribute.itemType.ToString());
                break;
        }
    }

    void Repair(GameObject info)
    {
        // Searches from the end of the list for the last marked part whose mesh is hidden, which
        // counts as still broken. With none found, nothing is repaired.
        repair = null;
        GameObject[] repairList = GameObject.FindGameObjectsWithTag("countrepair");
        for (int i = repairList.Length - 1; i >= 0; i--)
        {
            if (repairList[i].GetComponent<Repair>().mesh.enabled == false)
            {
                repair = repairList[i].GetComponent<Repair>();
                break;
            }
        }
        if(!repair)
        {
            return;
        }

        // Each call with a tool in hand counts one hit; with hitToRepair 3, the third V press
        // finishes the part.
        hitToRepair = repair.hitToRepair;
        if (repair && toolInHand)
        {
            Debug.Log("Running???");
            currentHit++;
            playerAnimator.SetBool("TriggerHammerFront", true);
            if (currentHit == hitToRepair)
            {
                // Completion drops the tool, resets the count, and returns one speed share through
                // GameManager.AddSpeed.
                repair.FinishRepair();
                currentHit = 0;
                itemMesh.mesh = null;
                toolInHand = false;
                playerAnimator.SetBool("TriggerHold", false);
                playerAnimator.SetBool("TriggerHammerFront", false);
                GameManager.instance.AddSpeed();
                TileManager.instance.AddSpeed();
            }
        }
    }
    void Attack()
    {
        // Relies on the last ray having hit an object with NPCVehicle; that vehicle's Update
        // handles the rest.
        hit.transform.GetComponent<NPCVehicle>().isDead = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Only tools react to touch; repairs and vehicles need the V press.
        if (other.CompareTag("tool"))
        {
            GetHitData(other.gameObject.tag, other.gameObject);
        }
    }
}

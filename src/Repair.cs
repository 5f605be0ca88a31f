/*
 * Runs a break-and-repair cycle for one car part. After a random delay the part's mesh is hidden,
 * a physics copy of the item is flung out, and the game and road are each slowed by one share.
 * FinishRepair shows the mesh again and restarts the delay. Wheels are also added to or removed
 * from WheelManager. Other scripts read the mesh's enabled state to tell whether the part is
 * missing.
 */
using System.Collections;
using UnityEngine;

public class Repair : ItemTypes
{
    [SerializeField]
    private Rigidbody item;                 //not going to drop this item, it's just replacing the original
    [SerializeField]
    private Vector3 offset;
    public bool isCountingDown;             //for updating the HUD of the countdown

    [Space(5)]
    [Header("Timer between each countdown")]
    [SerializeField, Range(1, 40)]
    private int minTime, maxTime;

    [Space(5)]
    [Header("Push the item out")]
    [SerializeField, Range(1, 10)]
    private int minForce, maxForce;

    public int hitToRepair;                  //amount of times player must hit the object to repair it
    private int originalHitCout;
    
    private Rigidbody newItem;
    public MeshRenderer mesh;
    

    protected void Start()
    {
        mesh = GetComponent<MeshRenderer>();
        originalHitCout = hitToRepair;
        isCountingDown = true;

        if (isCountingDown)
            StartCoroutine(StartTimer());
        else
            StopCoroutine(StartTimer());
    }
    public void FinishRepair()
    {
        mesh.enabled = isCountingDown = true;
        if (itemType == Item.wheel)
            WheelManager.instance.AddWheel(this);
        if (isCountingDown)
            StartCoroutine(StartTimer());
        else
            StopCoroutine(StartTimer());
    }
    private IEnumerator StartTimer()
    {
        yield return new WaitForSeconds(ReturnRandomValue());
        DropItem();
    }

    

    private int ReturnRandomValue()
    {
        // Integer Random.Range excludes the upper bound, so minTime 5 and maxTime 10 give a whole
        // number of seconds from 5 to 9.
        return Random.Range(minTime, maxTime);  //Amount of seconds before it's countdown is finished and it drops     
    }
    private int ReturnRandomForce(int minForce, int maxForce)
    {
        return Random.Range(minForce, maxForce);    
    }

    private void DropItem()
    {
        newItem = Instantiate(item, transform.position + offset, Quaternion.identity);
        // The x push runs from -minForce up to below maxForce, and y is always upward since
        // minForce is at least 1. The z sign comes from isRight, with negative z on the right. The
        // vector is doubled and applied as an instant velocity change that ignores mass.
        if (!isRight)
            newItem.AddForce(new Vector3(ReturnRandomForce(-minForce, maxForce), ReturnRandomForce(minForce, maxForce),
              ReturnRandomForce(minForce, maxForce) )* 2, ForceMode.VelocityChange);

        else
            newItem.AddForce(new Vector3(ReturnRandomForce(-minForce, maxForce), ReturnRandomForce(minForce, maxForce),
             ReturnRandomForce(-minForce, -maxForce)) * 2, ForceMode.VelocityChange);

        mesh.enabled = isCountingDown = false;

        if (itemType == Item.wheel)
            WheelManager.instance.RemoveWheel(this);

        // Each drop takes one share off both managers, and nothing in this class gives it back.
        GameManager.instance.DeductSpeed();
        TileManager.instance.DeductSpeed();
    }


}

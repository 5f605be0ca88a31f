/*
 * Slides a loop of road tiles along negative x every frame at RoadSpeed. A tile that falls behind
 * the loop wraps to the front with a random mesh. RoadSpeed is split into one equal share per
 * ItemTypes object in the scene, and DeductSpeed or AddSpeed shifts it by one share. StopMoving
 * freezes the scroll.
 */
using System.Collections.Generic;
using UnityEngine;

public class TileManager : MonoBehaviour
{
    public List<GameObject> roadPieces = new List<GameObject>();
    public List<GameObject> tilePieces;  

    public float RoadSpeed = 30;
    [SerializeField]
    private float roadLength;
    private bool paused;
    private float t;

    private ItemTypes[] items;
    public float avgSpeed;
    private float originalRoadSpeed;

    public static TileManager instance;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        items = FindObjectsOfType<ItemTypes>();
        // With a speed of 30 and 6 items each share is 5, so six deductions bring the road to 0.
        avgSpeed = RoadSpeed / items.Length;
        originalRoadSpeed = RoadSpeed;

        if (roadPieces.Count < 1) //if there is no pieces of road added yet;
        {
            foreach (GameObject tile in GameObject.FindGameObjectsWithTag("tile"))
            {
                roadPieces.Add(tile);
            }
        }
        UpdateRoadLength();
    }

    void UpdateRoadLength()
    {
        for (int i = 0; i < roadPieces.Count; i++)
        {
            // Each tile adds 25 units per unit of x scale. The total is the loop span used when
            // wrapping.
            roadLength += (roadPieces[i].transform.localScale.x * 25);
        }
    }

    private void Update()
    {
        if (!paused)
        {
            t = Time.deltaTime;
            foreach (GameObject tile in roadPieces)
            {
                Vector3 currentPosition = tile.transform.position;
                currentPosition.x -= RoadSpeed * t;

                // A tile more than half the loop behind the origin jumps forward by a whole loop.
                // With a length of 100, a tile at -51 moves to 49 and gets a new mesh.
                if (currentPosition.x < -roadLength / 2)
                {
                    currentPosition.x += roadLength;
                    GetRandomTile(tile);
                }
                tile.transform.position = currentPosition;
            }
        }
        else
        {
            t = Time.deltaTime * 0;
        }


    }

    public void StopMoving()
    {
        paused = true;
        t = Time.deltaTime * 0;
        // Speed is zeroed only if it has already been reduced below its starting value.
        if (originalRoadSpeed > RoadSpeed)
            RoadSpeed = 0;
    }

    public void DeductSpeed()
    {
        RoadSpeed -= avgSpeed;
    }
    public void AddSpeed()
    {
        RoadSpeed += avgSpeed;
    }

    public void GetRandomTile(GameObject tile)
    {
        tile.GetComponent<MeshFilter>().mesh = tilePieces[Random.Range(0, tilePieces.Count)].GetComponent<MeshFilter>().sharedMesh;
    }
}

/*
 * Scrolls a set of road pieces leftward at RoadSpeed and wraps each one forward by the total road
 * length, so the road never ends. Start splits the starting speed into equal shares, one for each
 * ItemTypes object in the scene. DeductSpeed and AddSpeed move RoadSpeed by one share. Once speed
 * falls to 0.2 or below, StopMoving stores the score and loads the game-over scene. Other scripts
 * reach the running manager through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// This serialized value is the starting point, and UpdateRoadLength adds each piece's length
    /// on top of it.
    /// </summary>
    [SerializeField] float roadLength;
    public List<GameObject> roadPieces = new List<GameObject>();
    public float RoadSpeed = 30;
    float avgSpeed;
    bool paused;
    float t;
    ItemTypes[] items;
    float originalRoadSpeed;
    public DistanceScore score;
    public static GameManager instance;
    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        gameObject.GetComponent<AudioSource>().volume = 0;
        if (roadPieces.Count < 1)
        {
            foreach (var road in GameObject.FindGameObjectsWithTag("road"))
            {
                roadPieces.Add(road);
            }
        }
        items = FindObjectsOfType<ItemTypes>();
        originalRoadSpeed = RoadSpeed;
        // Example: a speed of 30 with 6 items gives a share of 5, so six deductions bring the road
        // to 0.
        avgSpeed = RoadSpeed / items.Length;
        UpdateRoadLength();
    }

    void UpdateRoadLength()
    {
        for (int i = 0; i < roadPieces.Count; i++)
        {
            // Each piece counts as 25 units per unit of X scale, so four pieces of scale 2 add
            // 200.
            roadLength += roadPieces[i].transform.localScale.x * 25;
        }
    }

    /// <summary>
    /// The audio fades in by 0.1 per frame once speed drops below 15. Above that a playing clip
    /// fades out by 0.1 per frame and stops at zero.
    /// </summary>
    private void Update()
    {
        if (RoadSpeed < 15)
        {
            if (gameObject.GetComponent<AudioSource>().volume < 1)
            {
                gameObject.GetComponent<AudioSource>().volume += 0.1f;
            }
            if (!gameObject.GetComponent<AudioSource>().isPlaying)
            {
                gameObject.GetComponent<AudioSource>().Play();
            }         
        }
        else
        {
            if (gameObject.GetComponent<AudioSource>().isPlaying)
            {
                gameObject.GetComponent<AudioSource>().volume -= 0.1f;
                if (gameObject.GetComponent<AudioSource>().volume <= 0)
                {
                    gameObject.GetComponent<AudioSource>().Stop();
                }
            }
        }
        if (RoadSpeed <= .2f) StopMoving();
        if (!paused)
        {            
            t = Time.deltaTime;
            foreach (GameObject road in roadPieces)
            {
                Vector3 pos = road.transform.position;
                pos.x -= RoadSpeed * t;
                // With roadLength 200, a piece moved to x = -101 is put back at 99, behind the
                // other pieces.
                if (pos.x < -roadLength / 2)
                {
                    pos.x += roadLength;
                }
                road.transform.position = pos;
            }

        }
        else
        {
            paused = true;
            t = Time.deltaTime * 0;
            StopMoving();
        }
    }

    public void DeductSpeed()
    {
        RoadSpeed -= avgSpeed;
    }
    public void AddSpeed()
    {
        // When speed is at zero or below, a repair also locks wheel control for one second through
        // Delay.
        if (RoadSpeed <= 0) StartCoroutine(Delay());
        RoadSpeed += avgSpeed;
    }

    public void StopMoving()
    {
        Debug.Log("Awawawa");
        paused = true;
        t = Time.deltaTime * 0;
        // Speed is set to zero only when it has dropped below its starting value.
        if(originalRoadSpeed > RoadSpeed)
        RoadSpeed = 0;
        PlayerPrefs.SetFloat("Score", score.score);
        SceneManager.LoadScene("GameOver");
    }

    private IEnumerator Delay()
    {
        WheelManager.instance.RemoveControl();
        yield return new WaitForSeconds(1);
        WheelManager.instance.ReturnControl();

    }
}

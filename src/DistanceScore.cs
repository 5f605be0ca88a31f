using UnityEngine;
using TMPro;

public class DistanceScore : MonoBehaviour
{
    public float score;
    public TextMeshProUGUI text;

    private void LateUpdate()
    {
        // Adds the distance the road moved this frame.
        score += GameManager.instance.RoadSpeed * Time.deltaTime;
        text.text = "Distance Runaway : " + score.ToString("F2") + " m";
    }
}

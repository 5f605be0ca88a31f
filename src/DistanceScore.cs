using UnityEngine;
using TMPro;

public class DistanceScore : MonoBehaviour
{
    public float score;
    public TextMeshProUGUI text;

    private void LateUpdate()
    {
        // Added per frame without deltaTime: a RoadSpeed of 5 adds 0.05 m each frame.
        score += GameManager.instance.RoadSpeed / 100;
        text.text = "Distance Runaway : " + score.ToString("F2") + " m";
    }
}

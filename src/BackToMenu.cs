/*
 * Each frame, shows the stored "Score" value to two decimals, and any key press loads the main
 * menu.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;


public class BackToMenu : MonoBehaviour
{
    public TextMeshProUGUI score;

    private void Update()
    {
        score.text = "Traveled " + PlayerPrefs.GetFloat("Score").ToString("F2") + " m";
        if (Input.anyKeyDown)
        {
            SceneManager.LoadScene("MainMenu");
        }
    }
}

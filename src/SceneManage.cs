using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneManage : MonoBehaviour
{
    [SerializeField]
    private GameObject G_ToGameScene;
    [SerializeField]
    private GameObject G_ToLeaderBoard;
    [SerializeField]
    private GameObject G_Exit;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// These scene names must match the build settings. The game button opens Controls.
    /// </summary>
    public void ToGame()
    {
        SceneManager.LoadScene("Controls");

    }

    public void ToLeaderBoard()
    {
        SceneManager.LoadScene("Credits");
    }

    /// <summary>
    /// Application.Quit does nothing in the editor.
    /// </summary>
    public void QuitGame()
    {
        Application.Quit();
    }
}

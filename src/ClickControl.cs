/*
 * Two-page intro: the first key press swaps from the first image to the second, and the next press
 * loads Scene2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ClickControl : MonoBehaviour
{
    public GameObject i1, i2;
    bool page1;
    bool nextscene;

    private void Start()
    {
        i1.SetActive(true);
        i2.SetActive(false);
    }
    void Update()
    {
        
        if (Input.anyKeyDown)
        {
            // page1 records that the second image is already showing, so only a later press
            // reaches the scene load.
            if (!page1)
            {
                page1 = true;
                i1.SetActive(false);
                i2.SetActive(true);
            }
            else
            {
                nextscene = true;
            }

            if (nextscene)
            {
                SceneManager.LoadScene("Scene2");
            }
        }
    }
}

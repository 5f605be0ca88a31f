/*
 * After a 0.3 second wait, starts a UrMotion x-velocity of 3 on the child named Image. It also
 * offers helpers that swap a shown child for Image_2 and turn the mouse position into canvas-local
 * coordinates.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UrMotion;

public class Example : MonoBehaviour
{
    IEnumerator Start()
    {
        // Wait for 0.3 sec
        yield return new WaitForSeconds(.3f);

        transform.Find("Image").gameObject.MotionX().Velocity(3f);
    }

    void UseImage2(ref GameObject g)
    {
        g.SetActive(false);
        // Because g is passed by ref, the caller's variable now points at Image_2 after the old
        // object is hidden.
        g = transform.Find("Image_2").gameObject;
        g.SetActive(true);
    }

    Vector2 GetMousePosition()
    {
        var canvas = GetComponent<Canvas>();

        Vector2 position = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        Vector2 localPosition;

        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            canvas.transform as RectTransform,
            position,
            canvas.worldCamera,
            out localPosition
        );

        return localPosition;
    }
}

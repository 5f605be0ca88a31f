using UnityEngine;

/// <summary>
/// The kind of a car part or tool, and whether a part sits on the right side of the car.
/// </summary>
public class ItemTypes : MonoBehaviour
{
    public enum Item
    {
        wheel,
        door,
        backdoor,
        engine,
        cable,
        headlight,
        sidemirror
    }

    public Item itemType;
    public bool isRight;
}

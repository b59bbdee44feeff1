using UnityEngine;

/// <summary>
/// Marks a stage object with what a ball hitting it does and sounds like.
/// </summary>
public class ObstacleControler : MonoBehaviour
{
    public enum ItemType
    {
        None,
        Coin,
        Key,
        Floor,
        Human,
        Iron,
        Net,
        Snow,
        Water,
        Wood,
    }

    public ItemType Type;
}

/*
 * Plays the model's daiji clip when it has an Animation holding that clip.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// 待机动作
    /// </summary>
    public void daiji()
    {
        Animation anim = GetComponent<Animation>();
        if (anim && anim.GetClip("daiji") != null)
        {
            anim.Play("daiji");
        }
    }
}

/*
 * Forwards select calls to the yoyo tower's Attack, at most once per frame; Update clears the
 * guard flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class YoYoSelect : MonoBehaviour
{
    private byte state = 0;

    public YoYoTower yoyo;

    private bool updatedThisFrame = false;

    public void Update()
    {
        updatedThisFrame = false;
    }

    public void select()
    {
        if (updatedThisFrame) return;
        updatedThisFrame = true;

        yoyo.Attack();
    }
}

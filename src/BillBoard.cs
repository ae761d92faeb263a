/*
 * Each frame, turns the object toward the main camera about the vertical axis only, by aiming at
 * the camera position at its own height.
 */
using UnityEngine;

public class BillBoard : MonoBehaviour
{
    void Update()
    {
        var biilboardTarget = Camera.main.transform.position;
        biilboardTarget.y = this.transform.position.y;
        this.transform.LookAt(biilboardTarget);
    }
}

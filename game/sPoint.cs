/*
 * Draws a yellow wire sphere of radius 1 at the object in the Scene view.
 */
using UnityEngine;

public class sPoint : MonoBehaviour
{

 

    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, 1);
    }
}

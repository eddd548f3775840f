/*
 * Spins the object about its Z axis at two full turns per second.
 */
using UnityEngine;

public class VentiloRotate : MonoBehaviour
{
    void Update()
    {
        transform.Rotate(new Vector3(0, 0, 720) * Time.deltaTime);
    }
}

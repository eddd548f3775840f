using UnityEngine;

public class Rotator : MonoBehaviour
{
    void Start()
    {
        
    }

    // Allow rotation for floating objects
    void Update()
    {
        // Frame-rate independent tumble of 15, 30 and 45 degrees per second on each axis.
        transform.Rotate(new Vector3(15, 30, 45) * Time.deltaTime);
    }
}

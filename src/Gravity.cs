using UnityEngine;

public class Gravity : MonoBehaviour
{

    void Start()
    {
        // Global setting affecting every rigidbody in the scene, about a twelfth of normal
        // gravity.
        Physics.gravity = new Vector3(0f, -0.8f, 0f);
    }

    // Update is called once per frame
    void Update()
    {
    }
}

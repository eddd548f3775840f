/*
 * Swings the object around axis on world X. A "buteeBas" trigger switches it to positive rotation
 * at up_speed, and "buteeHaut" switches it back to negative rotation at down_speed.
 */
using UnityEngine;

public class MicroOnde : MonoBehaviour
{
    public Transform axis;
    public float down_speed;
    public float up_speed;
    private float speed = 150f;
    /// <summary>
    /// Starts swinging in the negative direction at 150 until it touches the first stop.
    /// </summary>
    private float sign = -1;

    void Update()
    {
        transform.RotateAround(axis.position, Vector3.right, sign * speed * Time.deltaTime);
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "buteeBas")
        {
            sign = 1;
            speed = up_speed;
        }

        if (coll.gameObject.tag == "buteeHaut")
        {
            sign = -1;
            speed = down_speed;
        }
    }

}

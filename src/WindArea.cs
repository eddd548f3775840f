/*
 * Wind data that PlayerController applies as direction times strength.
 */
using UnityEngine;

public class WindArea : MonoBehaviour
{
    public float strength;
    public Vector3 direction;
}

/*
 * Once TurnMinutor is called, spins the object about Z at 110 degrees per second and never stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class MinuteurRotate : MonoBehaviour {
    private bool turn = false;


    // Update is called once per frame
    void Update () {
        if (turn)
            transform.Rotate(new Vector3(0, 0, 110) * Time.deltaTime);

    }
    public void TurnMinutor()
    {
        turn = true;
    }
}

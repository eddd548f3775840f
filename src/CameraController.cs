using UnityEngine;

public class CameraController : MonoBehaviour
{
    public GameObject player;       //Public variable to store a reference to the player game object

    private Vector3 offset;         //Private variable to store the offset distance between the player and camera

    //Store initiale offset 
    void Start ()
    {
        // Offset is taken once, so the camera keeps the editor-placed distance and angle.
        offset = transform.position - player.transform.position;
    }
    //Update camera de suivi du joueur
    void LateUpdate ()
    {
        //Follow the player 
            if (player != null) {
            // Eases 1/30 of the remaining gap each frame, so lag depends on frame rate; a 30-unit
            // gap closes by 1 unit this frame.
            transform.position = (transform.position * 29 +
                                player.transform.position + offset) / 30;
        }
    }
}

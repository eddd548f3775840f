/*
 * Counts a static timer down from mainTimer each frame and shows it with two decimals. When it
 * reaches zero, shows the broken-egg image and destroys the egg, once. Other scripts add seconds
 * to this shared timer directly. ResetBtn restores the start value and turns counting back on.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountDownScript : MonoBehaviour
{
    [SerializeField]
    private Text uiText;
    [SerializeField]
    private Text gameOverText;
    [SerializeField]
    private float mainTimer;
    public Image BrokenEgg;

    // Modification du temps
    public static float timer;
    /// <summary>
    /// Set after game over so the zero branch runs only once, since timer stays at 0 from then on.
    /// </summary>
    bool doOnce;

    private bool canCount = true;
    public GameObject egg;

    void Start()
    {
        timer = mainTimer;
    }

    // Update is called once per frame
    void Update()
    {
        // Compte à rebours
        if (timer >= 0.0f && canCount)
        {

            // Can dip below zero for one frame, for example from 0.01 minus 0.02 to -0.01. The
            // next frame then clamps it to 0.
            timer -= Time.deltaTime;

            uiText.text = timer.ToString("F");
        }

        // Defaite
        else if (timer <= 0.0f && doOnce == false)
        {
            canCount = false;
            doOnce = true;
            uiText.text = "0.00";
            timer = 0.0f;
            GameOver();
        }
    }

    public void ResetBtn()
    {
        timer = mainTimer;
        canCount = true;
        doOnce = false;
    }

    // Apparition écran Game Over
    void GameOver()
    {
        BrokenEgg.enabled = true;
        Destroy(egg);
    }



}

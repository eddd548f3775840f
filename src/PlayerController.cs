/*
 * Drives the egg. FixedUpdate turns the input axes into force, adds wind from the current wind
 * area, and fires toast from the toaster while the egg is in a bread zone. Update counts lifeTime
 * down and breaks the egg when that time runs out or when the egg falls low. Hard impacts also
 * break it. Breaking shows BrokenEgg, hides countText, plays a sound and lets Dead destroy the egg
 * two seconds later. Triggers can add time to CountDownScript.timer or win the game, which freezes
 * time.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    public float speed;

    // Contact avec zone de victoire
    public Component winZone;
    bool inWinZone;
    public Image winEgg;
    public Image BrokenEgg;
    public float lifeTime;


    // Contact avec les zones de vents
    GameObject windZone;
    bool inWindZone;

    // Corps de l'oeuf
    Rigidbody rb;

    // Pari
    int count;

    // Object spécial
    public Transform grille_pain;
    public GameObject tartine;
    public float tartine_speed;
    bool inBreadZone;
    Rigidbody tartine_rb;
    ConstantForce gravity;
    ConstantForce fly;

    bool breadLaunched;
    
    // Valeurs et Boundaries pour la position pseudo-aléatoire de la tartine
    Vector3 min_pos;
    Vector3 max_pos;
    Vector3 random_pos;

    // Affichage du temps récupéré
    public Text countText;

    public AudioClip mort;
    public AudioClip mortBrutale;
    AudioSource audioSource;
    /// <summary>
    /// Hides both end images at the start. Later code reads BrokenEgg.enabled as the egg's broken
    /// flag.
    /// </summary>
    void Start()
    {
        // Variables de l'oeufs
        rb = GetComponent<Rigidbody>();

        // Lancer animation mort désactivé
        BrokenEgg.enabled = false;

        // Image fin de jeu désactivé au début
        winEgg.enabled = false;

        // Audio
        audioSource = GetComponent<AudioSource>();
    }
    void FixedUpdate()
    {
        // Déplacement de l'oeuf
        float moveHorizontal = Input.GetAxis("Horizontal");
        float moveVertical = Input.GetAxis("Vertical");

        Vector3 movement = new Vector3(moveHorizontal, 0.0f, moveVertical);

        // Axis values lie in -1..1, so each step pushes at most speed along X and along Z.
        rb.AddForce(movement * speed);

        // Contact avec zone de vent
        if (inWindZone)
        {
            // Uses the last wind area entered. For example, direction (1,0,0) with strength 2
            // pushes 2 along X on every physics step.
            rb.AddForce(windZone.GetComponent<WindArea>().direction * windZone.GetComponent<WindArea>().strength);
        }

        // Contact avec zone de tartine
        if (inBreadZone && breadLaunched == false)
        {
            // The toast appears 0.2 above the toaster.
            GameObject tartine_instance = Instantiate(tartine, grille_pain.position + new Vector3(0, 0.2f, 0), Quaternion.identity);
            tartine_rb = tartine_instance.GetComponent<Rigidbody>();
            min_pos = new Vector3(-0.5f, 1, -0.05f);
            max_pos = new Vector3(0.5f, 1, -0.6f);

            // Picks x between -0.5 and 0.5 and z between -0.6 and -0.05, with y fixed at 1. The
            // toast therefore always flies up and toward negative Z; for example (0.2,1,-0.3) is
            // scaled by tartine_speed.
            random_pos = new Vector3(Random.Range(min_pos.x, max_pos.x), 1, Random.Range(min_pos.z, max_pos.z));
            tartine_rb.AddForce(random_pos * tartine_speed);
            // Adds a downward pull of 0.981 on top of Physics.gravity, which sets how fast the
            // toast falls back.
            gravity = tartine_instance.AddComponent<ConstantForce>();
            gravity.force = new Vector3(0, -0.981f, 0);

            StartCoroutine(LaunchBread(1.5f));
            // Blocks new toasts until LaunchBread clears the flag 1.5 s later, so staying in the
            // zone fires one toast every 1.5 s.
            breadLaunched = true;
        }

    }

    IEnumerator LaunchBread(float delay)
    {
        yield return new WaitForSeconds(delay);
        breadLaunched = false;
    }

    IEnumerator Dead()
    {
        Debug.Log("destroymoi");
        // Only destroys the egg while BrokenEgg is showing; both callers set it just before they
        // start this coroutine.
        if (BrokenEgg.enabled)
        {
            yield return new WaitForSeconds(2f);
            breadLaunched = false;
            Destroy(this.gameObject);
            Debug.Log("destroy");
        }
    }

    // Compre à rebour
    void Update()
    {
        // Counts only while the value is positive, so a start value of 0 or less turns this
        // timeout off.
        if (lifeTime > 0)
        {
            lifeTime -= Time.deltaTime;
            if (lifeTime <= 0)
            {
                Destruction();
            }
        }
        // Falling below this height calls Destruction once, while the egg is not yet broken.
        if (transform.position.y <= .6f && !BrokenEgg.enabled)
        {
            Destruction();
        }
       
    }
    void OnTriggerEnter(Collider coll)
    {
        if (coll.gameObject.tag == "windArea")
        {
            windZone = coll.gameObject;
            inWindZone = true;
        }

        if (coll.gameObject.tag == "breadArea")
        {
            inBreadZone = true;
        }

        if (coll.gameObject.tag == "giveTime")
        {
            // Désactive boost de temps
            coll.gameObject.SetActive(false);
            // Adds 3 seconds straight to the static countdown that CountDownScript shows.
            CountDownScript.timer += 3.0f;

            // Indique temps récuperé
            StartCoroutine(UpText(coll.gameObject.transform.parent.GetChild(1).gameObject));
        }

        // Victoire
        if (coll.gameObject.tag == "winZone")
        {
            winEgg.enabled = true;
            Destroy(this.gameObject);
            // A timeScale of 0 freezes the countdown and physics; Reset sets it back to 1 when it
            // reloads the scene.
            Time.timeScale = 0;
        }
    }

    IEnumerator UpText(GameObject display)
    {
        display.GetComponent<MeshRenderer>().enabled = true;
        // Each pickup adds a new upward-force component to its label, which stays after the label
        // is hidden.
        fly = display.AddComponent<ConstantForce>();
        fly.force = new Vector3(0, 0.1f, 0);
        yield return new WaitForSeconds(2);
        display.GetComponent<MeshRenderer>().enabled = false;
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.gameObject.tag == "windArea")
        {
            inWindZone = false;
        }

        if (coll.gameObject.tag == "breadArea")
        {
            inBreadZone = false;
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Any impact faster than 0.9 relative speed breaks the egg and plays the harsher clip.
        if (collision.relativeVelocity.magnitude > 0.9)
        {
            BrokenEgg.enabled = true;
            countText.gameObject.SetActive(false);
            audioSource.PlayOneShot(mortBrutale, 0.7f);
            StartCoroutine(Dead());
        }
    }


    /// <summary>
    /// The break path shared by the timeout and by falling, which plays the mort clip.
    /// </summary>
    void Destruction()
    {
        countText.gameObject.SetActive(false);
        BrokenEgg.enabled = true;
        audioSource.PlayOneShot(mort, 0.7f);
        StartCoroutine(Dead());
    }
}

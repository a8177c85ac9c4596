/*
 * Chases the Player found at start: while alive, each frame it faces the player, moves straight at
 * them and may squeak. Kill, which a bullet hit calls, stops the enemy, plays the death trigger,
 * spawns its drop and destroys it three seconds later. The AudioSource array needs at least three
 * entries.
 */
using UnityEngine;

public class Enemy : MonoBehaviour

{
    private Rigidbody2D rb;
    private Player player;
    private Vector3 playerDirection;
    private bool Alive = true;
    public float movespeed;

    AudioSource[] audioSources;

    public GameObject drop;

    Animator anim;


    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        player = FindObjectOfType(typeof(Player)) as Player;
        rb = GetComponent<Rigidbody2D>();

        audioSources = GetComponents<AudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Alive)
        {
            rotateTowards();
            moveToPlayer();
            Squeak();

        } else
        {
            // Holds the dead enemy in place while the death animation plays out.
            rb.velocity = new Vector2(0, 0);
        }
    }

    private void moveToPlayer()
    {
        playerDirection = (player.transform.position - rb.transform.position).normalized;
        rb.velocity = new Vector2(playerDirection.x, playerDirection.y) * movespeed;
    }

    private void rotateTowards()
    {
        Vector3 difference = (player.transform.position - rb.transform.position).normalized;
        // Atan2(y, x) measures the angle from the +x axis, so transform.right points at the
        // player; a player straight above gives 90 degrees.
        float rotZ = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
        Quaternion newRot = new Quaternion();
        newRot.eulerAngles = new Vector3(0.0f, 0.0f, rotZ);
        transform.rotation = newRot;
    }

    private void Squeak()
    {
        // Each frame, there is a small chance to play a squeak sound
        int squeak = Random.Range(0, 1000000);

        // Five values out of a million, so about one squeak per 200,000 frames.
        if (squeak < 5)
        {
            // The int overload of Random.Range excludes the upper bound: squeak 0 or 1.
            int sound = Random.Range(0, 2);
            audioSources[sound].Play();
        }

    }

    public void DeathNoise()
    {
        // The int overload yields 0 to 8, so a roll below 2 plays the death sound two times in
        // nine.
        int deathRoll = UnityEngine.Random.Range(0,9); 

        if  (deathRoll < 2)
        {
            audioSources[2].Play();
        }

    }

    public void Kill()
    {
        DeathNoise();

        Alive = false;
        anim.SetTrigger("Death");
        // The two-argument Vector3 puts the drop at z 0.
        Instantiate(drop, new Vector3(transform.position.x, transform.position.y), Quaternion.identity);
        // With simulation off, the dying enemy no longer collides with the player or bullets
        // during its three-second death animation.
        rb.simulated = false;

        Destroy(gameObject, 3f);

    }


}

/*
 * Drives the player: each frame while alive, it turns the movement keys into a fixed-speed
 * velocity, fires bullets on Fire1 after a cooldown, and turns to face the mouse. Trigger pickups
 * are clocks, which refill the infection bar through UIControl, and power pickups, which raise a
 * speed tier. Touching an enemy calls Kill, which freezes the player and loads the death scene
 * half a second later.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour
{

    List<Bullet> ListBullets = new List<Bullet>();
    public GameObject GameObjectBullet;
    public GameObject GameObjectBulletSpawnPos;

    private Rigidbody2D RB;
    private bool Alive = true;

    private float FloatSpeed;
    private float FloatAttackInterval;
    private float FloatAttackCooldown;
    private int IntMaxBullets;
    private int SpeedTier;
    private int CollectedThisTier;

    private Vector2 Vec2Dir;
    
    GameObject ui;
    UIControl uiscript;

    Animator anim;

    AudioSource[] audioSources;
    //index 0: Attack

    void Start()
    {
        anim = GetComponent<Animator>();

        FloatSpeed = 10f;
        FloatAttackInterval = .5f;
        FloatAttackCooldown = FloatAttackInterval;
        IntMaxBullets = 100;
        SpeedTier = 0;
        CollectedThisTier = 0;

        Vec2Dir = new Vector2(0,0);

        RB = GetComponent<Rigidbody2D>();
        ui = GameObject.Find("GameUI");
        uiscript = ui.GetComponent<UIControl>();

        audioSources = GetComponents<AudioSource>();
    }

    void Update()
    {
        if (Alive)
        {
            // Only the sign of each axis is used, so any input gives the full FloatSpeed on that
            // axis, and a diagonal moves at about 1.41 times FloatSpeed.
            Vec2Dir.x = Math.Sign(Input.GetAxis("Horizontal")) * FloatSpeed;
            Vec2Dir.y = Math.Sign(Input.GetAxis("Vertical")) * FloatSpeed;

            // Zeroing the component once the button is released stops the drift that the smoothed
            // axis value would otherwise leave.
            if (!Input.GetButton("Horizontal")) Vec2Dir.x = 0;
            if (!Input.GetButton("Vertical")) Vec2Dir.y = 0;

            if (Input.GetButton("Fire1"))
            {
                anim.SetTrigger("shoot");
                Shoot();
            }
            else
            {
                anim.ResetTrigger("shoot");
                // The cooldown also runs while not firing, so the first shot after a pause goes
                // out at once.
                FloatAttackCooldown += Time.deltaTime;
            }
            RB.velocity = Vec2Dir;

            // Rotating to mouse
            Vector3 difference = Camera.main.ScreenToWorldPoint(Input.mousePosition) - transform.position;
            difference.Normalize();
            // Atan2(x, y) is measured clockwise from +y, and negating rotZ minus 90 turns it into
            // the usual angle from +x. This makes transform.right, along which bullets fly, point
            // at the mouse: with the mouse directly right, Atan2(1, 0) is 90, giving 0 degrees,
            // and with it directly above the result is 90.
            float rotZ = (float)Math.Atan2(difference.x, difference.y)* Mathf.Rad2Deg;
            Quaternion newRot = new Quaternion();
            newRot.eulerAngles = new Vector3(0.0f, 0.0f, -(rotZ - 90.0f));
            transform.rotation = newRot;
        }
    }

    private void Shoot()
    {
        FloatAttackCooldown += Time.deltaTime;

        if (ListBullets.Count > IntMaxBullets) ListBullets.RemoveAt(0);

        // Shoot runs every frame Fire1 is held and adds deltaTime each time, so with the default
        // 0.5 interval a bullet leaves about twice a second.
        if (FloatAttackCooldown >= FloatAttackInterval)
        {
            Instantiate(GameObjectBullet, new Vector3(GameObjectBulletSpawnPos.transform.position.x, GameObjectBulletSpawnPos.transform.position.y), transform.rotation);
            FloatAttackCooldown = 0;

            audioSources[0].Play();
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("enemy")) 
        {
           Kill();
        }

    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Clock Trigger
        if (collision.gameObject.CompareTag("Clock"))
        {
            Destroy(collision.gameObject);
            uiscript.fillBar();
        }
        // Power Up Pickup
        if (collision.gameObject.CompareTag("Power"))
        {
            if (SpeedTier != 5)
            {
                // A tier advances on the sixth pickup: the first five only raise the counter, and
                // the sixth resets it.
                if (CollectedThisTier == 5)
                {
                    CollectedThisTier = 0;
                    SpeedTier++;
                    // Each tier cuts less than the last: 0.5 becomes 0.4, then 0.35, about 0.317,
                    // 0.292 and 0.272 at tier 5, after which pickups change nothing.
                    FloatAttackInterval -= .1f / SpeedTier;
                    FloatSpeed += .1f;
                }
                else { CollectedThisTier++; }
            }
            Destroy(collision.gameObject);
        }

    }

    public void Kill()
    {
        anim.SetTrigger("Dead");
        Alive = false;
        RB.simulated = false;
        // The half-second delay lets the Dead animation start before the scene changes.
        Invoke("ChangeScene", 0.5f);
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene("DeathScreen");
    }

}

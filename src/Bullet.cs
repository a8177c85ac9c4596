using UnityEngine;

/// <summary>
/// Each bullet flies along its own right axis at 30 units per second. It kills the first enemy it
/// touches, or is destroyed after 5 seconds.
/// </summary>
public class Bullet : MonoBehaviour
{
    private int IntSpeed;
    private float FloatLifeLeft;
    private Rigidbody2D RB;


    // Start is called before the first frame update
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        IntSpeed = 30;
        FloatLifeLeft = 5;
    }

    // Update is called once per frame
    void Update()
    {
        
        // Velocity is set again every frame, so collisions cannot slow the bullet or knock it off
        // course.
        RB.velocity = transform.right * IntSpeed;       
        
        // Destroy bullet on timeout 5s
        FloatLifeLeft -= Time.deltaTime;
        if (FloatLifeLeft <= 0) Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.CompareTag("enemy"))
        {
            collision.gameObject.GetComponent<Enemy>().Kill();
            Destroy(gameObject);
        }
    }
}

using UnityEngine;

/// <summary>
/// Homes in on the player only while the player stands still, and rotates 1 degree per frame while
/// moving.
/// </summary>
public class dropScript : MonoBehaviour
{
    GameObject GOPlayer;
    Rigidbody2D RBPlayer;
    Rigidbody2D RBDrop;

    Vector3 DesiredDirection;

    private int MoveSpeed = 15;
    // Start is called before the first frame update
    void Start()
    {
        GOPlayer = GameObject.Find("Player");
        RBPlayer = GOPlayer.GetComponent<Rigidbody2D>();
        RBDrop = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        // stay in the depth layer
        transform.position = new Vector3(transform.position.x, transform.position.y, -5);
            // Move towards player while the player is still, idle when the player moves
            if (RBPlayer.velocity == new Vector2(0,0))
            {
                DesiredDirection = (GOPlayer.transform.position - RBDrop.transform.position).normalized;
                RBDrop.velocity = new Vector2(DesiredDirection.x, DesiredDirection.y) * MoveSpeed;
                // Rotate when moving
                RBDrop.transform.Rotate(new Vector3(0,0,1));
            }
            else
            {
                RBDrop.velocity = new Vector2(0, 0);
            }
    }
}

using UnityEngine;

public class CameraController : MonoBehaviour
{
    GameObject GOPlayer;

    // Start is called before the first frame update
    void Start()
    {
        GOPlayer = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update()
    {
        // Keeps z at -10 so the camera stays in front of the 2D sprites.
        transform.position = new Vector3(GOPlayer.transform.position.x, GOPlayer.transform.position.y, -10);
    }
}

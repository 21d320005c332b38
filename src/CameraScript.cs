using UnityEngine;

public class CameraScript : MonoBehaviour {
    public Transform player;
    public float speed;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
        // With speed 0.1 the camera closes a tenth of the gap per physics step; z stays fixed so
        // the view depth is kept.
        transform.position = Vector3.Lerp(transform.position,new Vector3(player.position.x,player.position.y,transform.position.z),speed);
    }
}

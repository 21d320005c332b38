using UnityEngine;

public class Bullet : MonoBehaviour {
    public float speed;
    public float damage;
    /// <summary>
    /// Bullets expire after ten seconds of scaled time.
    /// </summary>
    private float destroytimer = 10;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        destroytimer -= Time.deltaTime;
        if(destroytimer <= 0){
            Destroy(gameObject);
        }
    }
    private void FixedUpdate()
    {
        // Moves a fixed distance per physics step, not scaled by delta time.
        transform.Translate(Vector3.up * speed);
    }
}

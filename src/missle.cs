using UnityEngine;

/// <summary>
/// Projectile that can pass through several enemies, limited by pierce and a two-second life.
/// </summary>
public class missle : MonoBehaviour {
    public float speed;
    public float damage;
    public int pierce;
    private float destroytimer = 2;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Checked each frame, so a spent missile can still move one more step this frame.
        if(pierce <= 0){
            Destroy(gameObject);
        }
        destroytimer -= Time.deltaTime;
        if(destroytimer <= 0)
        {
            Destroy(gameObject);
        }
        // Speed is a distance per physics step, as a bullet's, scaled by frame time.
        transform.Translate(Vector3.up * speed * Time.deltaTime / Time.fixedDeltaTime);
    }
}

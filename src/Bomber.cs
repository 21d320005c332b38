/*
 * Enemy variant that rams its target instead of shooting. Attack ignores the position it is given
 * and always steers at currentTarget, so the bomber keeps flying at the tower even when the
 * inherited Update chooses to attack the player. Touching a power core or the home takes damage
 * off that structure's health, stops the ship and calls Die. Bullets and missiles entering its
 * trigger lower its health, and the base Update handles death when it reaches zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Bomber : Enemy {

	// Use this for initialization
	protected override void Start () {
        base.Start();
	}
    protected override void Attack(Vector3 target)
    {
        Debug.Log("attack");
        Quaternion rotation = Quaternion.LookRotation(currentTarget.transform.position - transform.position, transform.TransformDirection(Vector3.back));
        // Only the z and w parts of the look rotation are kept, so the turn is about the z axis
        // alone. The bomber turns at the plain rotationSpeed, not the tripled rate of the base
        // Attack.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, new Quaternion(0, 0, rotation.z, rotation.w), Time.deltaTime * rotationSpeed);
        // Resets the health bar's world rotation so it stays upright while the body turns.
        healthCanvas.rotation = Quaternion.identity;
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "powercore")
        {
            other.gameObject.GetComponent<PowerCell>().health -= damage;
            // Zeroing speed stops further movement while the death animation plays; Die sets the
            // dead flag, so Update will not pay out a second time.
            speed = 0;
            Die();
        }
        if (other.gameObject.tag == "home")
        {
            other.gameObject.GetComponent<Home>().health -= damage;
            speed = 0;
            Die();
        }
    }
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "bullet")
        {
            Destroy(other.gameObject);
            Debug.Log("been hit");
            health -= other.gameObject.GetComponent<Bullet>().damage;
        }
        if (other.gameObject.tag == "missle")
        {
            Debug.Log("been hit");
            health -= other.gameObject.GetComponent<missle>().damage;
        }
    }
}

/*
 * Health of the home structure whose loss ends the game. A player within 2.5 units who presses G
 * spends one repair kit for +100 health, capped at 1000. The bar eases toward the current value.
 * Bullets tagged enemybullet and ramming bombers lower health. At zero it runs the game-over
 * sequence once and freezes time; GameOver restores time when reloading.
 */
using UnityEngine;
using UnityEngine.UI;

public class Home : MonoBehaviour {

    public float health;
    public bool death;
    public Slider hpBar;
    public GameObject gameover;
    public GameObject died;
    public Text gameoverKills;
    private Transform player;
	// Use this for initialization
	void Start () {
        player = FindObjectOfType<Player>().transform;
    }
	
	// Update is called once per frame
	void Update () {
        // All four conditions must hold on the same frame: in range, alive, G pressed and a kit
        // held.
        if(Vector2.Distance(transform.position,player.position) < 2.5 && !death && Input.GetKeyDown(KeyCode.G) && Brains.brain.repairkits >= 1)
        {
            Brains.brain.repairkits -= 1;
            health += 100;
            if(health > 1000){
                health = 1000;
            }
            Debug.Log("repairedTower");
        }
        // Closes a fraction of the gap each frame: at 60 fps about 3 percent, so the bar trails
        // sudden damage.
        hpBar.value = Mathf.Lerp(hpBar.value, health, Time.deltaTime * 2);
        if(!death && health <= 0)
        {
            // The collider and bar are removed and death is latched, so this block runs only once.
            Destroy(gameObject.GetComponent<BoxCollider2D>());
            death = true;
            health = 0;
            Destroy(hpBar.gameObject);
            gameover.SetActive(true);
            died.SetActive(false);
            gameoverKills.text = "kills : " + Brains.brain.kills;
            // A timeScale of 0 stops time-scaled movement and timers until the scene is reloaded.
            Time.timeScale = 0f;
        }
	}
    private void OnTriggerEnter2D(Collider2D other)
    {

        if (other.gameObject.tag == "enemybullet")
        {
            Destroy(other.gameObject);
            Debug.Log("been hit");
            health -= other.gameObject.GetComponent<Bullet>().damage;
        }
    }
}

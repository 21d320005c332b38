/*
 * A power cell with health capped at 1000. The player within 1 unit can spend a repair kit for 100
 * health, and enemy bullets lower it. At zero it plays its death animation and removes its
 * collider, second child and health bar.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerCell : MonoBehaviour
{
    public float health;
    public bool death;
    public Slider hpBar;

    private Animator anim;
    private Transform player;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<Player>().transform;

        anim = gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Vector2.Distance(transform.position, player.position) < 1 && !death && Input.GetKeyDown(KeyCode.G) && Brains.brain.repairkits >= 1)
        {
            Brains.brain.repairkits -= 1;
            health += 100;
            if (health > 1000)
            {
                health = 1000;
            }
        }

        anim.SetBool("die", death);

        // The bar eases toward health instead of jumping. Each frame closes deltaTime*2 of the
        // gap, about 3% at 60 fps.
        hpBar.value = Mathf.Lerp(hpBar.value, health, Time.deltaTime * 2);

        // The death flag makes this teardown run only once and blocks further repairs.
        if (!death && health <= 0)
        {
            Destroy(gameObject.GetComponent<BoxCollider2D>());
            Destroy(transform.GetChild(1).gameObject);
            death = true;
            health = 0;
            Destroy(hpBar.gameObject);
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "enemybullet")
        {
            Destroy(other.gameObject);
            Debug.Log("been hit");
            health = health - other.gameObject.GetComponent<Bullet>().damage;
        }
    }
}

/*
 * Controls the player ship. FixedUpdate moves it. Update runs the death and respawn countdown, kit
 * healing, garage regen and entry, aiming at the mouse, thruster effects, gun and missile fire,
 * teleporting and pausing. ResetStats builds the stats from the four part objects, at Start and
 * again on leaving the garage, and CheckSet adds a bonus when all parts share a set. The garage
 * and the pause menu both set Time.timeScale to 0, and each toggle is blocked while the other is
 * open.
 */
using UnityEngine;
using UnityEngine.UI;

public class Player : MonoBehaviour
{
    public float speed;
    public float rotationSpeed;
    public float health;
    /// <summary>
    /// Set only by ResetStats, from the frame part plus any set bonus. It caps kit healing and is
    /// the health restored on respawn.
    /// </summary>
    private float maxhealth;
    public float damage;
    public float fireCD;
    private bool canPlaceTurret;

    public GameObject bullet;
    /// <summary>
    /// Seconds until the guns may fire again. It falls by Time.deltaTime, so it stalls while
    /// timeScale is 0, and each volley resets it to fireCD.
    /// </summary>
    private float CdLeft;

    private ParticleSystem[] ps;

    /// <summary>
    /// One muzzle point per child of guns, collected by ResetStats. Each volley fires one bullet
    /// from each of them.
    /// </summary>
    private Transform[] gunTransform;

    public Transform garage;
    public GameObject garageCanvas;
    public GameObject miniMap;
    public GameObject miniMapFrame;
    public bool inGarage;


    [Space(10)]
    public GameObject wing;
    public GameObject guns;
    public GameObject frame;
    public GameObject trusters;
    public GameObject Turret;
    public GameObject Missle;

    [Space(10)]
    public Slider healthbar;
    public Text healthText;
    public Image missleCooldownImage;
    public float missleCoolDown;
    private float missleCoolDownLeft;

    public AudioSource shoot;
    public AudioSource teleportSound;

    private Animator anim;
    /// <summary>
    /// Set when a teleport starts and cleared by Teleport. It mirrors the animator's teleport bool.
    /// </summary>
    private bool teleport;
    private float teleportcooldown;
    public bool died;

    public GameObject pauseMenu;
    public bool paused;

    /// <summary>
    /// Seconds left before respawn. Die sets it to 10.
    /// </summary>
    private float respawnCooldown;
    public Text respawnTimer;

    void Start()
    {
        // anim must exist before Update runs, because both the death and teleport handling write
        // animator bools.
        anim = gameObject.GetComponent<Animator>();
        ResetStats();

    }

    void FixedUpdate()
    {
        if (died) return;
        float move = Input.GetAxis("Vertical");
        Vector3 point = transform.position + transform.up * move;
        // Each step is capped at speed * 0.01 units. With speed 5 and the axis at 1, the ship
        // moves 0.05 units, and because the target is at most one unit away, it is never overshot.
        transform.position = Vector3.MoveTowards(transform.position, point, speed * 0.01f);
    }

    void Update()
    {
        //die
        if (died)
        {
            // While dead, each frame hides the sprite, collider and first child and shows the
            // countdown. The return below skips the rest of Update.
            anim.SetBool("die", died);
            respawnTimer.gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            gameObject.GetComponent<BoxCollider2D>().enabled = false;
            gameObject.GetComponent<SpriteRenderer>().enabled = false;
            // The cast truncates, so 9.7 seconds left shows as 9.
            respawnTimer.text = "You died. \n Respawn in " + ((int) respawnCooldown) + " seconds";
            respawnCooldown -= Time.deltaTime;
            // On respawn the collider returns at once, but the sprite and first child stay hidden
            // until Teleport runs. Health goes back to maxhealth and the teleport animation
            // starts.
            if (respawnCooldown <= 0)
            {
                gameObject.GetComponent<BoxCollider2D>().enabled = true;
                died = false;
                anim.SetBool("die", died);
                respawnTimer.gameObject.SetActive(false);
                teleport = true;
                anim.SetBool("teleport", teleport);
                health = maxhealth;
            }
            return ;
        }

        // A kit heals 100, clamped to maxhealth: at 80 of 100 it gives 100. The kit is spent even
        // at full health.
        if (Input.GetKeyDown(KeyCode.H) && Brains.brain.healthkits >= 1)
        {
            Brains.brain.healthkits -= 1;

            health = health + 100;

            if (health > maxhealth)
            {
                health = maxhealth;
            }
        }

        // Die only starts the countdown, and the rest of this frame still runs. The death effects
        // begin next frame in the branch above.
        if (health <= 0)
        {
            health = 0;
            Die();
        }

        teleportcooldown -= Time.deltaTime;
        missleCoolDownLeft -= Time.deltaTime;
        // The missile cooldown keeps falling below zero while idle. With missleCoolDown 4 and 1
        // second left, the image shows 0.75 filled.
        missleCooldownImage.fillAmount = 1 - (missleCoolDownLeft / missleCoolDown);

        if (Vector2.Distance(transform.position, garage.position) < 2.5 && health < maxhealth)
        {
            // Regen is 9 health per second within 2.5 units of the garage. It is scaled by
            // deltaTime, so it halts while time is frozen.
            health = health + (Time.deltaTime * 9);
        }

        if (Input.GetKeyDown(KeyCode.E))
        {
            Debug.Log("placesturret");
            // canPlaceTurret follows the map-layer triggers. Placing moves the one existing Turret
            // object to the ship instead of creating one.
            if (canPlaceTurret)
            {
                Turret.transform.position = transform.position;
            }
        }

        healthbar.value = health;
        healthText.text = (int) health + "/" + maxhealth;

        // Escape toggles the garage only within 1 unit of it and only when not paused. ResetStats
        // runs on the way out, so parts changed in the garage take effect.
        if (Vector2.Distance(transform.position, garage.position) < 1 && Input.GetKeyDown(KeyCode.Escape) && !paused)
        {
            if (inGarage)
            {
                ResetStats();
            }
            inGarage = !inGarage;
            if (inGarage)
            {
                // The return skips aiming and firing on the frame the garage opens.
                Time.timeScale = 0;
                garageCanvas.SetActive(true);
                miniMap.SetActive(false);
                miniMapFrame.SetActive(false);
                return;
            }
            else
            {
                Time.timeScale = 1;
                garageCanvas.SetActive(false);
                miniMap.SetActive(true);
                miniMapFrame.SetActive(true);
            }
        }
        CdLeft -= Time.deltaTime;

        //rotate
        Vector3 mousePos = Input.mousePosition;
        mousePos = Camera.main.ScreenToWorldPoint(new Vector3(mousePos.x, mousePos.y, transform.position.z));

        Quaternion toRotation = Quaternion.LookRotation(transform.position - mousePos, Vector3.forward);
        // The turn is capped at rotationSpeed degrees per second, so a 90-degree turn at
        // rotationSpeed 180 takes half a second.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, toRotation, Time.deltaTime * rotationSpeed);

        //push

        if ( ( Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) ) )
        {
            foreach (ParticleSystem particleSystem in ps)
            {
                particleSystem.Play();
            }
        }
        else
        {
            foreach (ParticleSystem particleSystem in ps)
            {
                particleSystem.Stop();
            }
        }



        //instantiate bullet
        if (Input.GetMouseButton(0) && CdLeft <= 0)
        {
            CdLeft = fireCD;
            // A volley fires one bullet from each gun point and plays the shot sound once per gun.
            // Bullet speed comes from ship speed, so speed 6 gives 0.3.
            foreach (Transform guntransform in gunTransform)
            {
                shoot.Play();
                var cb = Instantiate(bullet, guntransform.position, guntransform.rotation);
                cb.GetComponent<Bullet>().damage = damage;
                cb.GetComponent<Bullet>().speed = speed / 20;
            }
        }
        if (Input.GetMouseButton(1) && missleCoolDownLeft <= 0)
        {
            shoot.Play();
            missleCoolDownLeft = missleCoolDown;
            // The missile spawns at the ship itself rather than at a gun point.
            var cb = Instantiate(Missle, transform.position, transform.rotation);
            cb.GetComponent<missle>().speed = speed / 20;
        }

        // R only starts the teleport animation. The jump to the garage happens when Teleport runs,
        // which clears the flag.
        if (Input.GetKeyDown(KeyCode.R) && teleportcooldown <= 0)
        {
            teleport = true;
            anim.SetBool("teleport", teleport);
            teleportcooldown = 30;
        }

        // The garage toggle likewise requires not being paused, which keeps the two menus from
        // opening together.
        if (Input.GetKeyDown(KeyCode.P) && !inGarage)
        {
            paused = !paused;
            if (paused)
            {
                pauseMenu.SetActive(true);
                Time.timeScale = 0;
            }
            else if (!paused)
            {
                pauseMenu.SetActive(false);
                Time.timeScale = 1;
            }
        }
    }

    void ResetStats()
    {
        // Each call starts again from the parts' base values, so CheckSet's bonus is added once
        // rather than stacking across garage visits.
        rotationSpeed = wing.GetComponent<Part>().value;
        speed = trusters.GetComponent<Part>().value;
        maxhealth = frame.GetComponent<Part>().value;
        damage = guns.GetComponent<Part>().value;
        fireCD = guns.GetComponent<Part>().fireCD;

        gunTransform = new Transform[guns.transform.childCount];

        for (int i = 0; i < guns.transform.childCount; i++)
        {
            gunTransform[i] = guns.transform.GetChild(i);
        }

        // Only particle systems under the first child of trusters are collected.
        ps = trusters.transform.GetChild(0).GetComponentsInChildren<ParticleSystem>();

        // CheckSet must come after the base assignments, since it adds onto them.
        CheckSet();
        // Health is only lowered here, when a smaller frame or set bonus cuts maxhealth. It is
        // never raised.
        if(health >= maxhealth)
        {
            health = maxhealth;
        }
        healthbar.maxValue = maxhealth;
    }

    void CheckSet()
    {
        // A bonus applies only when all four parts report the same set string. On any mismatch, or
        // with a set not listed below, the stats keep their base values.
        if (wing.GetComponent<Part>().set == trusters.GetComponent<Part>().set && 
            trusters.GetComponent<Part>().set == frame.GetComponent<Part>().set && 
            frame.GetComponent<Part>().set == guns.GetComponent<Part>().set)
        {
            // Bonuses range from +1 to +3 speed, +1 or +2 damage, +20 to +50 maxhealth and +35 or
            // +70 rotationSpeed. For example, a full deus set raises all four.
            switch (wing.GetComponent<Part>().set)
            {
                case "volo":
                    speed += 2;
                    Debug.Log("volo");
                    break;
                case "fortem":
                    maxhealth += 20;
                    Debug.Log("fortem");
                    break;
                case "potentia":
                    damage += 2;
                    Debug.Log("potentia");
                    break;
                case "orbis":
                    rotationSpeed += 70;
                    Debug.Log("orbis");
                    break;
                case "eagle":
                    damage += 2;
                    rotationSpeed += 70;
                    Debug.Log("eagle");
                    break;
                case "lacus":
                    maxhealth += 20;
                    damage += 2;
                    Debug.Log("lacus");
                    break;
                case "pugna":
                    speed += 2;
                    damage += 1;
                    Debug.Log("pugna");
                    break;
                case "rursus":
                    speed += 2;
                    rotationSpeed += 35;
                    Debug.Log("rursus");
                    break;
                case "beetle":
                    damage += 2;
                    maxhealth += 20;
                    Debug.Log("beetle");
                    break;
                case "motus":
                    rotationSpeed += 35;
                    speed += 2;
                    Debug.Log("motus");
                    break;
                case "velox":
                    damage += 2;
                    speed += 1;
                    Debug.Log("velox");
                    break;
                case "deus":
                    rotationSpeed += 35;
                    speed += 3;
                    damage += 2;
                    maxhealth += 50;
                    Debug.Log("deus");
                    break;
                case "acer":
                    rotationSpeed += 35;
                    speed += 1;
                    damage += 1;
                    maxhealth += 40;
                    Debug.Log("acer");
                    break;
            }
        }
    }

    /// <summary>
    /// Moves the ship to the garage, shows the sprite and first child hidden during death, and
    /// clears the teleport animator flag.
    /// </summary>
    public void Teleport()
    {
        teleportSound.Play();
        transform.position = garage.position;
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        transform.GetChild(0).gameObject.SetActive(true);
        teleport = false;
        anim.SetBool("teleport", teleport);
    }

    void Die()
    {
        respawnCooldown = 10;
        died = true;
    }
    void OnTriggerEnter2D(Collider2D other)
    {
        // Reading the Bullet after Destroy works because Unity removes objects at the end of the
        // frame. Health may go below zero here, and Update handles death.
        if (other.gameObject.tag == "enemybullet")
        {
            Destroy(other.gameObject);
            Debug.Log("been hit");
            health = health - other.gameObject.GetComponent<Bullet>().damage;
        }
        if (other.gameObject.layer == LayerMask.NameToLayer("map"))
        {
            canPlaceTurret = true;
            Debug.Log("EnterMap");
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("map"))
        {
            canPlaceTurret = false;
            Debug.Log("ExitMap");
        }
    }
}

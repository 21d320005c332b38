/*
 * Base AI for attacking ships. Start finds the towers and the two path roots by scene object name,
 * copies Brains' current target into its own targettower, and picks the left or right path at
 * random. Each path root has four lane children, and each lane holds an ordered run of waypoints.
 * Each frame Update first retargets away from dead power cells, then advances along the waypoints.
 * It then attacks the player if in reach, otherwise attacks the tower if in reach, otherwise moves
 * on. Finally it checks for death. Incoming bullets and missiles lower health through the trigger
 * handler.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Enemy : MonoBehaviour {
    public enum targetTower { a = 0, b = 1, c = 2, d = 3 };
    //stats
    public float range;
    public float attackRange;
    public float damage;
    public float health;
    public float speed;
    public float fireCD;
    /// <summary>
    /// Counts down every frame in Update and is reset to fireCD after each volley.
    /// </summary>
    private float fireCdLeft;
    public float rotationSpeed;
    private bool dead;
    public float units;
    public Transform[] guns;
    public GameObject bullet;
    //private recources
    [Space(15)]
    public Slider healthBar;
    public Transform healthCanvas;
    /// <summary>
    /// Index into the current lanes. The same index is used whichever lane NextWaypoint picks.
    /// </summary>
    private int pathIndex;
    private Transform myWaypoint;
    protected Transform player;
    private Transform waypointparent;
    private Transform leftPath;
    private Transform rightPath;
    [Space(15)]
    public Transform[] currentwaypoint;
    public Transform[] waypoints1;
    public Transform[] waypoints2;
    public Transform[] waypoints3;
    public Transform[] waypoints4;
    private GameObject nextpath1;
    private GameObject newpath2;
    private GameObject newpath3;
    private GameObject tower1;
    private GameObject tower2;
    private GameObject tower3;
    private GameObject tower4;
    /// <summary>
    /// Transform being attacked or approached. Update switches it whenever the targeted power
    /// cell's health drops to zero.
    /// </summary>
    protected Transform currentTarget;
    //ai
    private Animator anim;
    [Space(15)]
    public targetTower targettower;
    [Space(15)]
    public AudioSource[] deathSound;
    private Player playa;
	// Use this for initialization
	protected virtual void Start () {
        //find player stuff
        playa = FindObjectOfType<Player>();
        //ref variables
        anim = GetComponent<Animator>();
        tower1 = GameObject.Find("power coreA");
        tower2 = GameObject.Find("power coreB");
        tower3 = GameObject.Find("power coreC");
        tower4 = GameObject.Find("hometower");
        leftPath = GameObject.Find("Pathleft1").transform;
        rightPath = GameObject.Find("Pathright").transform;
        // The starting health set in the inspector counts as a full bar.
        healthBar.maxValue = health;

        //set target tower and target
        if(Brains.brain.targettower == Brains.targetTower.a){
            targettower = targetTower.a;
            currentTarget = tower1.transform;
        }
        if (Brains.brain.targettower == Brains.targetTower.b)
        {
            targettower = targetTower.b;
            currentTarget = tower2.transform;
        }
        if (Brains.brain.targettower == Brains.targetTower.c)
        {
            targettower = targetTower.c;
            currentTarget = tower3.transform;
        }
        if (Brains.brain.targettower == Brains.targetTower.d)
        {
            targettower = targetTower.d;
            currentTarget = tower4.transform;
        }
        //pathway
        int randomnumber = Random.Range(0, 2);
        if (randomnumber == 0)
        {
            waypointparent = leftPath;
        }
        else
        {
            waypointparent = rightPath;
        }
        player = FindObjectOfType<Player>().transform;
        // SetWaypoints must fill the lane arrays before NextWaypoint indexes them at pathIndex 0.
        SetWaypoints();
        NextWaypoint();
    }
	
	// Update is called once per frame
	protected virtual void Update () {
        healthBar.value = health;
        // Retargeting mirrors Brains.Update. The three checks run in sequence, so one frame can
        // hop twice. Example: targeting a, cell A dies, and c is picked; if cell C is also dead,
        // the next block moves on to b, or to the home when B is dead as well.
        if (targettower == targetTower.a && tower1.GetComponent<PowerCell>().health <= 0)
        {
            int randomChoose = Random.Range(0,2);
            if(randomChoose == 0){
                targettower = targetTower.b;
                currentTarget = tower2.transform;
            }else{
                targettower = targetTower.c;
                currentTarget = tower3.transform;
            }
        }
        if (targettower == targetTower.b && tower2.GetComponent<PowerCell>().health <= 0)
        {
            if(tower3.GetComponent<PowerCell>().health <= 0){
                targettower = targetTower.d;
                currentTarget = tower4.transform;
            }
            else{
                targettower = targetTower.c;
                currentTarget = tower3.transform;
            }
        }
        if (targettower == targetTower.c && tower3.GetComponent<PowerCell>().health <= 0)
        {
            if (tower2.GetComponent<PowerCell>().health <= 0)
            {
                targettower = targetTower.d;
                currentTarget = tower4.transform;
            }
            else
            {
                targettower = targetTower.b;
                currentTarget = tower2.transform;
            }
        }
        // A waypoint counts as reached within 0.5 units, measured in x and y only.
        if (Vector2.Distance(transform.position,myWaypoint.position) < 0.5f)
        {
            pathIndex++;
            // Only lane one's length is checked. The other three lanes need at least as many
            // waypoints, or NextWaypoint indexes past their ends.
            if (pathIndex < waypoints1.Length)
            {
                NextWaypoint();
            }
            else
            {
                // At the end of a path, the enemy continues onto the next path root, chosen for
                // its current target.
                ResetWaypoints();
            }
        }
        //ai logic
        //check if able to attactk else move to waypoint
        fireCdLeft -= Time.deltaTime;
        // Player first, then the tower. Movement happens only when neither is within attackRange.
        if (CanAttackplayer(player.position))
        {
            Attack(player.position);
        }
        else if (!CanAttack(currentTarget.position))// check to see if can attack nexus
        {
            Move(myWaypoint.position);//cant attack move to waypoint
        }
        else
        { 
            Attack(currentTarget.position);//can attack so attack
        }
        // The dead flag keeps Die from running again on later frames.
        if (health <= 0 && !dead)
        {
            health = 0;
            dead = true;
            Die();
        }
	}
    protected virtual void ResetWaypoints()
    {
        // The current path root must carry a NextWaypointParent, which names the follow-on root
        // for each target.
        NextWaypointParent NWP = waypointparent.gameObject.GetComponent<NextWaypointParent>();
        if (targettower == Enemy.targetTower.a)
        {
            waypointparent = NWP.waypointParentA;
        }
        if (targettower == Enemy.targetTower.b)
        {
            waypointparent = NWP.waypointParentB;
        }
        if (targettower == Enemy.targetTower.c)
        {
            waypointparent = NWP.waypointParentC;
        }
        if (targettower == Enemy.targetTower.d)
        {
            waypointparent = NWP.waypointParentD;
        }
        SetWaypoints();
        // Reset after the new lanes are loaded and before the first waypoint is picked from them.
        pathIndex = 0;
        NextWaypoint();
    }
    protected virtual void SetWaypoints()
    {
        // The path root needs at least four children; only the first four become lanes.
        currentwaypoint = new Transform[4];
        for (int j = 0; j < 4; j++)//set order of waypoints from a to d based on current target
        {
            currentwaypoint[j] = waypointparent.GetChild(j);
        }
        //references array1
        for (int i = 0; i < currentwaypoint.Length; i++)
        {
            switch (i)
            {
                case 0:
                    // A lane's waypoints run in hierarchy order of its children.
                    waypoints1 = new Transform[currentwaypoint[i].childCount];
                    for (int j = 0; j < currentwaypoint[i].childCount; j++)
                    {
                        waypoints1[j] = currentwaypoint[i].GetChild(j);
                    }
                    break;
                case 1:
                    waypoints2 = new Transform[currentwaypoint[i].childCount];
                    for (int j = 0; j < currentwaypoint[i].childCount; j++)
                    {
                        waypoints2[j] = currentwaypoint[i].GetChild(j);
                    }
                    break;
                case 2:
                    waypoints3 = new Transform[currentwaypoint[i].childCount];
                    for (int j = 0; j < currentwaypoint[i].childCount; j++)
                    {
                        waypoints3[j] = currentwaypoint[i].GetChild(j);
                    }
                    break;
                case 3:
                    waypoints4 = new Transform[currentwaypoint[i].childCount];
                    for (int j = 0; j < currentwaypoint[i].childCount; j++)
                    {
                        waypoints4[j] = currentwaypoint[i].GetChild(j);
                    }
                    break;
                default:
                    break;
            }
        }
    }
    protected virtual void NextWaypoint()
    {
        // A new lane is drawn at random for every waypoint, so the enemy can weave between lanes
        // at the same step.
        int randomPath = Random.Range(0,4);
        switch (randomPath)
        {
            case 0:
                myWaypoint = waypoints1[pathIndex];
                break;
            case 1:
                myWaypoint = waypoints2[pathIndex];
                break;
            case 2:
                myWaypoint = waypoints3[pathIndex];
                break;
            case 3:
                myWaypoint = waypoints4[pathIndex];
                break;
        }
    }
    protected virtual void Move(Vector3 waypoint)//support function
    {
        anim.SetBool("attack", false);
        // The look rotation uses the enemy's backward direction as its up vector. Keeping only z
        // and w then gives a turn about z that points the local up axis toward the waypoint.
        Quaternion rotation = Quaternion.LookRotation(waypoint - transform.position, transform.TransformDirection(Vector3.back));
        transform.rotation = Quaternion.RotateTowards(transform.rotation, new Quaternion(0, 0, rotation.z, rotation.w), Time.deltaTime * rotationSpeed);
        healthCanvas.rotation = Quaternion.identity;
        // Moves along the local up axis at speed units per second.
        transform.Translate(Vector2.up * speed * Time.deltaTime);
    }
    protected virtual void DeathSound(){
        // Any index of deathSound can be chosen, which requires at least one source.
        int random = Random.Range(0,deathSound.Length);
        deathSound[random].Play();
    }
    protected virtual bool CanAttackplayer(Vector2 target)//support function
    {
        // Ignores the player once the Player reports died, so the enemy goes back to its tower
        // logic.
        if(Vector2.Distance(transform.position,target) < attackRange && !playa.died)
        {
            return true;
        }
        return false;
    }
    protected virtual bool CanAttack(Vector2 target)//support function
    {
        if (Vector2.Distance(transform.position, target) < attackRange)
        {
            return true;
        }
        return false;
    }
    protected virtual void Attack(Vector3 target)
    {
        anim.SetBool("attack", true);
        Quaternion rotation = Quaternion.LookRotation(target - transform.position, transform.TransformDirection(Vector3.back));
        // Turns three times faster when attacking than when moving.
        transform.rotation = Quaternion.RotateTowards(transform.rotation, new Quaternion(0, 0, rotation.z,rotation.w), Time.deltaTime * rotationSpeed * 3);
        //shoot
        if (fireCdLeft <= 0)
        {
            // One volley per fireCD: every gun fires one bullet carrying this enemy's damage. For
            // example, fireCD 0.5 with two guns gives four bullets per second.
            fireCdLeft = fireCD;
            foreach (Transform gun in guns)
            {
                //create bullet
                var b = Instantiate(bullet, gun.position, gun.rotation);
                b.GetComponent<Bullet>().damage = damage;
            }
        }
    }
    /// <summary>
    /// Only starts the death animation and pays out; the object is removed elsewhere. Setting the
    /// dead flag keeps Update from paying again for an enemy that died another way.
    /// </summary>
    protected virtual void Die(){
        dead = true;
        anim.SetBool("die",true);
        Brains.brain.money += units;
        Brains.brain.kills++;
    }
    /// <summary>
    /// A parameterless overload that removes the whole GameObject. The call inside takes an
    /// argument, so it resolves to Unity's Object.Destroy.
    /// </summary>
    protected virtual void Destroy(){
        Destroy(gameObject);
    }
    private void OnTriggerEnter2D(Collider2D other)
    {
        
        // A bullet is used up on hit. A missile survives but loses one pierce, and the missile
        // destroys itself once pierce reaches zero.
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
            other.gameObject.GetComponent<missle>().pierce--;
        }
    }
}

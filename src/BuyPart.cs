/*
 * Shop button for one ship part. The first Buy charges cost, relabels the button "Equip" and
 * equips the part. Later presses equip it again at no charge. Equipping creates the part prefab at
 * the old part's position and rotation and destroys the old object. The new object is stored back
 * on Player, so later purchases replace it in turn. Start finds the builder and the player by tag,
 * so both must exist before Buy is pressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyPart : MonoBehaviour {

    public enum parts { wings = 0, gun = 1, frame = 2, truster = 3, missiles = 4, turret = 5 };
    public parts thepart;
    public float cost;
    public GameObject part;
    private Transform playerBuilder;
    private Player player;
    public AudioSource buy;
    private bool bought;
    // Use this for initialization
    void Start () {
        playerBuilder = GameObject.FindGameObjectWithTag("builder").transform;
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }
	
	// Update is called once per frame
	void Update () {
        
	}
    /// <summary>
    /// Each slot except missiles needs the player's current part object, because the new copy takes
    /// its pose from it.
    /// </summary>
    private void Thepart(){ 
        switch(thepart){
            case parts.wings:
            var w = Instantiate(part, player.wing.transform.position, player.wing.transform.rotation);
            w.transform.SetParent(playerBuilder);
            Destroy(player.wing);
            player.wing = w;
            break;
            case parts.truster:
            var t = Instantiate(part, player.trusters.transform.position, player.trusters.transform.rotation);
            t.transform.SetParent(playerBuilder);
            Destroy(player.trusters);
            player.trusters = t;
            break;
            case parts.frame:
            var f = Instantiate(part, player.frame.transform.position, player.frame.transform.rotation);
            f.transform.SetParent(playerBuilder);
            Destroy(player.frame);
            player.frame = f;
            // A frame's Part.value becomes the player's health, replacing the current value
            // outright; Buy puts the old health back when the frame is only re-equipped.
            player.health = f.GetComponent<Part>().value;
            break;
            case parts.gun:
            var g = Instantiate(part, player.guns.transform.position, player.guns.transform.rotation);
            g.transform.SetParent(playerBuilder);
            Destroy(player.guns);
            player.guns = g;
            break;
            case parts.turret:
            // Unlike the other slots, the turret copy is not parented under the builder.
            var tur = Instantiate(part,player.Turret.transform.position,player.Turret.transform.rotation);
            Destroy(player.Turret);
            player.Turret = tur;
            break;
            case parts.missiles:
            // Missiles only swap the prefab reference Player uses; nothing is created or
            // destroyed.
            player.Missle = part;
            break;
            default: Debug.Log("NOTHING"); break; 
        }
    }
    public void Buy(){
        // The purchase needs money of at least cost. Once bought is set, presses never charge
        // again.
        if(Brains.brain.money >= cost  && !bought)
        {
            bought = true;
            Brains.brain.money -= cost;
            // Expects the button's first child to carry a Text component.
            transform.GetChild(0).GetComponent<Text>().text = "Equip";
            buy.Play();
            Thepart();    
        } else if(bought){
            // Health is saved around Thepart so that equipping a frame again does not restore full
            // health for free.
            float health = player.health;
            buy.Play();
            Thepart();
            player.health = health;
        }
    }
}

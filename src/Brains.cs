/*
 * Scene-wide singleton for shared game state: money, kills, repair and health kits, and which
 * tower newly spawned enemies should attack. Each frame Update refreshes the HUD texts, toggles
 * double speed with the 0 key, and moves targettower off dead power cells. Enemy.Start reads
 * targettower only once, at spawn; after that, enemies already alive retarget themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Brains : MonoBehaviour {

    public enum targetTower { a = 0, b = 1, c = 2, d = 3 };
    public static Brains brain;
    public float money;
    public Text units;
    public int kills;
    public float Cooldown;
    private float cooldownLeft;
    public PowerCell tower1;
    public PowerCell tower2;
    public PowerCell tower3;
    public int healthkits;
    public int repairkits;
    public Text healthText;
    public Text repairText;
    public GameObject forceField;
    public targetTower targettower;
    // Use this for initialization
    void Awake () {
        // The first Brains to wake becomes Brains.brain, and a later instance does not replace it.
        if (brain == null)
        {
            brain = this;
        }
    }
    // Update is called once per frame
    void Update () {
        repairText.text = "X " + repairkits;
        healthText.text = "X " + healthkits;
        // The force field is switched off once enemies are sent to the home tower.
        if(targettower == targetTower.d){
            forceField.SetActive(false);
        }

        if(Input.GetKeyDown(KeyCode.Alpha0)){
            // Switches Time.timeScale between 1 and 2; any value other than 2 goes to 2.
            if(Time.timeScale == 2){
                Time.timeScale = 1;
            }else{
                Time.timeScale = 2;
            }
        }
        // While the first cell is dead, the target is re-rolled between b and c every Cooldown
        // seconds. Starting from cooldownLeft 0, the first roll happens on the first frame.
        if(tower1.health <= 0){
            cooldownLeft -= Time.deltaTime;
            if(cooldownLeft <= 0){
                cooldownLeft = Cooldown;
                switch(Random.Range(0,2)){
                    case 0: targettower = targetTower.b;
                    break;
                    case 1: targettower = targetTower.c;
                    break;
                    default: break;
                }
            }
        }
        // These checks run after the re-roll and override it. Example: cells one and two are dead
        // and three is alive; the roll may pick b, but this block sets c in the same frame.
        if(tower2.health <= 0){
            if(tower3.health <= 0){
                targettower = targetTower.d;
            }
            else{
                targettower = targetTower.c;
            }
        }
        if(tower3.health <= 0){
            if(tower2.health <= 0){
                targettower = targetTower.d;
            }else{
                targettower = targetTower.b;
            }
        }
        units.text = money.ToString();
    }
}

/*
 * Each frame it finds the nearest Enemy in the scene and faces it when within range. Once its
 * cooldown runs out, it fires a volley from a coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Turret : MonoBehaviour
{
    public float Cooldown;
    private float coolDownLeft;
    public float range;
    public float damage;
    public float rotationSpeed;
    public int fireTimes;

    public Transform[] guns;

    public GameObject bullet;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        coolDownLeft -= Time.deltaTime;

        var enemies = FindObjectsOfType<Enemy>();

        Enemy enemyToAttack = null;
        float closestDst = float.PositiveInfinity;

        // With no enemies, enemyToAttack stays null, so the turret neither turns nor fires.
        foreach (Enemy enemy in enemies)
        {
            float newDst = Vector3.Distance(transform.position, enemy.transform.position);
            if (enemyToAttack == null || newDst < closestDst)
            {
                enemyToAttack = enemy;
                closestDst = newDst;
            }
        }

        if (enemyToAttack != null && Vector2.Distance(transform.position, enemyToAttack.transform.position) < range)
        {
            var difference = enemyToAttack.transform.position - transform.position;
            // Atan2 gives the angle from the x axis, so the turret's right side points at the
            // target. An enemy straight above gives 90 degrees.
            var rotation = Mathf.Atan2(difference.y, difference.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rotation, Vector3.forward);

            if (coolDownLeft < 0)
            {
                // The cooldown restarts when a volley begins. A volley lasts guns × fireTimes ×
                // 0.2 seconds, so 2 guns firing 3 times take 1.2 seconds.
                StartCoroutine(Attack());
                coolDownLeft = Cooldown;
            }
        }
    }

    IEnumerator Attack()
    {
        foreach (Transform gun in guns)
        {
            for (int i = 0; i < fireTimes; i++)
            {
                var cb = Instantiate(bullet, gun.position, gun.rotation);
                cb.GetComponent<Bullet>().damage = damage;
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
}

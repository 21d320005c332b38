/*
 * Stats of a buyable part; BuyPart uses a frame's value as health.
 */
using UnityEngine;

public class Part : MonoBehaviour {
    public float value;
    public float fireCD;
    public string set;
}

using UnityEngine;

public class NextWaypointParent : MonoBehaviour {
    /// <summary>
    /// Unlike the other target enums this has no d, though a D parent is still referenced.
    /// </summary>
    public enum targetTower { a = 0, b = 1,c = 2 };
    public targetTower targettower;

    /// <summary>
    /// Next path segment for each target tower, read by Enemy.ResetWaypoints.
    /// </summary>
    public Transform waypointParentA;
    public Transform waypointParentB;
    public Transform waypointParentC;
    public Transform waypointParentD;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

/*
 * Marks a point enemies raycast toward and walk to.
 */
using UnityEngine;



public class Waypoint : MonoBehaviour

{

    public Waypoint[] visibleWaypoints;

}

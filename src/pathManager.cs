/*
 * Draws the waypoint path in the Scene view as lines between consecutive waypoints, red in reverse
 * mode and green otherwise.
 */
using UnityEngine;

public class pathManager : MonoBehaviour {
	public int fromNodeID;
	public int toNodeID;
	public Transform[] waypoints;
	public bool reverseMode;
	
	void OnDrawGizmos(){
		if(waypoints!= null){
			if(reverseMode){
				Gizmos.color = Color.red;
			}
			else{
				Gizmos.color = Color.green;
			}
			for(int i=0;i<waypoints.Length;i++){
			Vector3 thisWaypointPos = waypoints[i].position;
				// n waypoints give n−1 segments, so a single waypoint draws nothing.
				if(i>0){
					Vector3 prevWaypoimtPos = waypoints[i-1].position;//previous waypoint position
					Gizmos.DrawLine(prevWaypoimtPos, thisWaypointPos);
				}
			}
		}
	}
	
}

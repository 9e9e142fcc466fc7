using UnityEngine;

public class woxian : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // Caps speed at 10 units per second while keeping the current direction.
        if (Vector3.Distance(GetComponent<Rigidbody>().velocity, Vector3.zero) > (10))
        {
            GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity.normalized * (10);
        }
    }
}

using UnityEngine;

public class CloudMover : MonoBehaviour {
		private float speed;
		private float dir;// 1 if cloud when starts from left and moves towards right, -1 if when starts from right and moves left
	// Use this for initialization
	void Awake () {
			// The integer overload is used, so speed is a whole number from 2 to 11.
			speed = Random.Range(2,12);
			// Clouds spawned at x >= 0 drift left, others right, so each crosses toward the far
			// side.
			if(transform.position.x >= 0){
					dir = -1;
			 }
			 else{
					 dir = 1;
			}
	}
	
	// Update is called once per frame
	void Update () {
			transform.position +=new Vector3(.1f * dir, 0, 0.035f) * Time.deltaTime * speed;
			// Removed once past 25 units either side so clouds never pile up.
			if(transform.position.x >25 || transform.position.x <-25){
					Destroy(this.gameObject);
			}
	}
}

/*
 * Scales an icon up as it nears z = -0.25 and, once within 0.1 of it, writes its bonusID into a
 * static that other scripts read as the bonus now picked.
 */
using UnityEngine;

public class bonusIconLarger : MonoBehaviour {

	private float referenceZ;
	private float growFactor;
	private Vector3 normalScale;

	public int bonusID;

	public static int selectedBonusForBuy;

	void Awake() {
		referenceZ = -0.25f;
		growFactor = 0.0f;
		normalScale = new Vector3(1.5f, 0.001f, 1.5f);
	}

	void Start() {
		transform.localScale = normalScale;
		selectedBonusForBuy = 0; 
	}

	void Update() {
		if(Mathf.Abs(transform.position.z-referenceZ) >= 2.0f) {
			transform.localScale = normalScale; 
		} else {
			// Distance 0 gives 2/1.6 = 1.25, so x and z scale reach 2.75; distance 1.2 gives 0.5.
			growFactor = ((2.0f-Mathf.Abs(transform.position.z-referenceZ))/1.6f);
			transform.localScale = normalScale+(new Vector3(growFactor, 0.0f, growFactor));
		}

		if(Mathf.Abs(transform.position.z-referenceZ) < 0.1f) {
			selectedBonusForBuy = bonusID;
		}
	}

}

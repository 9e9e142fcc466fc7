/*
 * Each frame shows the texture indexed by the bonus ID currently picked.
 */
using UnityEngine;

public class buyBoxIcon : MonoBehaviour {

	public Texture2D[] bonusTextures;

	void Update() {
		GetComponent<Renderer>().material.mainTexture = bonusTextures[bonusIconLarger.selectedBonusForBuy];
	}
}

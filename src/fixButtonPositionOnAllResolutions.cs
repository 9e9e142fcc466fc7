/*
 * Shifts the object's local x once at Start to suit the screen aspect ratio. Ratios from 1.6 to
 * 1.67 need no shift, wider screens push the object away from x = 0, and narrower screens pull it
 * toward x = 0.
 */
using UnityEngine;

public class fixButtonPositionOnAllResolutions : MonoBehaviour {
	float positionFix;
	float initialPosition;
	// Use this for initialization
	void Start () {

		initialPosition = transform.localPosition.x;

		float width = Screen.width;
		float height = Screen.height;
		float ratio = width/height;

		if(ratio<=1.67f && ratio>=1.6f)
		{
			positionFix = 0f;
		}
		else if(ratio>1.67f && ratio<=1.78f)
		{
			// At 16:9 the ratio is about 1.778, giving (1.778 - 1.67) * 3.4 ≈ 0.37.
			positionFix = (ratio - 1.67f) * 3.4f;

			if(initialPosition>=0f)
				positionFix*=1f;
			else
				positionFix*=-1f;
			
		}
		else if (ratio>=1.5f && ratio<=1.6f)
		{
			positionFix = (1.67f - ratio) * 3f;

			if (initialPosition >= 0f)
					positionFix *= -1f;
				else
					positionFix *= 1f;
		}

		else if(ratio>=1.3f && ratio<1.5f)
		{
			// At 4:3 the ratio is about 1.333, giving (1.67 - 1.333) * 5.2 ≈ 1.75 toward the
			// centre.
			positionFix = (1.67f - ratio) * 5.2f;
			
			if (initialPosition >= 0f)
				positionFix *= -1f;
			else
				positionFix *= 1f;
		}

		// For ratios below 1.3 or above 1.78, positionFix keeps its default of 0.
		transform.localPosition = new Vector3 (initialPosition+positionFix, transform.localPosition.y, transform.localPosition.z);


	}
}

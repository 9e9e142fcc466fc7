using UnityEngine;
 
// Add this script to an object with a Renderer to animate its material's texture UVs
public class AnimatedTextureUV : MonoBehaviour
{	
	/// <summary>
	/// Frames advance with total game time, not per-object time, so all instances stay in sync.
	/// </summary>
	public float framesPerSecond = 10.0f;
	
	// tile counts in texture should be integers :
	public int uvAnimationTileX;
	public int uvAnimationTileY;

	private int index;
	private Vector2 size;
	private float uIndex;
	private float vIndex;
	private Vector2 offset;

	void Update () {
		index = (int)(Time.time * framesPerSecond);
		// Wraps the frame counter to the tile count. Either tile count being zero breaks the
		// modulo.
		index = index % (uvAnimationTileX * uvAnimationTileY);
	
		// Size of every tile
		size = new Vector2 (1.0f / uvAnimationTileX, 1.0f / uvAnimationTileY);
	
		// split into horizontal and vertical index
		uIndex = index % uvAnimationTileX;
		vIndex = index / uvAnimationTileX;
	
		// build offset
		// v coordinate is the bottom of the image in opengl so we need to invert.
		offset = new Vector2 (uIndex * size.x, 1.0f - size.y - vIndex * size.y);
	
		GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
		// The scale is set each frame so only one tile shows.
		GetComponent<Renderer>().material.SetTextureScale  ("_MainTex", size);
	}
}

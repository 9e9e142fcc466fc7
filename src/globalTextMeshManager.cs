/*
 * Floating text that appears where it is spawned, grows, drifts along +z, fades out and destroys
 * itself after four seconds. Start sets the text and size and schedules the destruction. It then
 * runs the growth and drift coroutines at once and starts the fade one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//**************************************************************
public class globalTextMeshManager : MonoBehaviour
{
    public Vector3 startingPoint;
    public string textOutput = " ... Killed in retreat";
    private float startingSize = 0.035F;
    private float lifetime = 4.0F;
    //**************************************************************
    IEnumerator Start()
    {
        init();
        // Destruction is scheduled first, so the object is removed after lifetime seconds whether
        // or not the coroutines have finished. The one-second delay plus the two-second fade ends
        // within the four seconds.
        Destroy(this.gameObject, lifetime);
        StartCoroutine(increaseScale());
        StartCoroutine(move());
        yield return new WaitForSeconds(1f);
        StartCoroutine(fadeout());

    }
    //**************************************************************
    private void init()
    {
        startingPoint = transform.position;
        // Only the z of startingPoint is used later, by move. Its y is forced to 0.5, but the
        // object's own height is not changed.
        startingPoint = new Vector3(startingPoint.x, 0.5f, startingPoint.z);

        GetComponent<TextMesh>().text = textOutput;
        GetComponent<TextMesh>().characterSize = startingSize;
    }
    //**************************************************************
    IEnumerator increaseScale()
    {
        float t = 0.0f;
        while (t < 1f)
        {
            // At rate 1.4 the growth lasts about 0.71 s and ends with characterSize near 0.035 +
            // 1/24, which is about 0.077.
            t += Time.deltaTime * 1.4F;

            GetComponent<TextMesh>().characterSize = (startingSize + t/24f);

            yield return 0;
        }

    }
    //**************************************************************
    IEnumerator move()
    {
        float t = 0.0f;
        while (t < 3f)
        {
            t += Time.deltaTime * 1.0F;

            // Moves z forward from the start by t/1.5, about 2 units over three seconds, and keeps
            // the current x and y.
            transform.position = new Vector3(transform.position.x, transform.position.y, startingPoint.z + (t/1.5f));

            yield return 0;
        }
    }
    //**************************************************************
    IEnumerator fadeout()
    {
        float t = 0.0f;
        while (t < 2f)
        {
            t += Time.deltaTime * 1.0F;

            // Keeps the material's colour and lowers alpha from 1 to 0 over two seconds.
            GetComponent<Renderer>().material.color = new Color(GetComponent<Renderer>().material.color.r, GetComponent<Renderer>().material.color.g, GetComponent<Renderer>().material.color.b, 1f - (t/2f));

            yield return 0;
        }
    }
    //**************************************************************
}//***************************************************

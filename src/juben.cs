using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// The war game's battle script: flashes the notices written into qinbao and, once end is set,
/// saves the kill counts for the results screen and loads END.
/// </summary>
public class juben : MonoBehaviour
{
    public bool end;
    private bool saved;
    private int notice;

    void Update()
    {
        // saved keeps the counts from being written and END from being loaded more than once.
        if (end && !saved)
        {
            saved = true;
            shiyong counts = GameObject.Find("shiyong").GetComponent<shiyong>();
            // Block b of five and index j are KillCounts[b*5+j], the order panduan reads them in:
            // jun, tank, feiji, qian, ting.
            for (int j = 0; j < 5; j++)
            {
                PlayerPrefs.SetInt("jun" + j, counts.KillCounts[j]);
                PlayerPrefs.SetInt("tank" + j, counts.KillCounts[j + 5]);
                PlayerPrefs.SetInt("feiji" + j, counts.KillCounts[j + 10]);
                PlayerPrefs.SetInt("qian" + j, counts.KillCounts[j + 15]);
                PlayerPrefs.SetInt("ting" + j, counts.KillCounts[j + 20]);
            }
            SceneManager.LoadScene("END");
        }
    }

    /// <summary>
    /// Shows the notice for 3 seconds in red, then empties it and turns it white again. Callers
    /// only write a soldier's kill while the colour is white, so it cannot replace a notice that is
    /// still showing. Only the latest notice clears the text, so an earlier one cannot cut a later
    /// one short.
    /// </summary>
    public IEnumerator shah(Text t)
    {
        notice++;
        int mine = notice;
        t.color = Color.red;
        yield return new WaitForSeconds(3f);
        if (mine == notice)
        {
            t.text = "";
            t.color = Color.white;
        }
    }
}

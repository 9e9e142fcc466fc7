/*
 * A health display. Label shows life as a percent and is coloured, like Bar, red below 30, green
 * at exactly 100 and yellow otherwise. Each frame a negative life is reset to 0 after the colour
 * is chosen.
 */
using UnityEngine;
using UnityEngine.UI;

public class geise : MonoBehaviour {
    public Image Bar;
    public Text Label;
    public int life;
	// Use this for initialization
	void Start () {
        Label.text = life.ToString()+"%";
        Bar.color = Color.green;
        Label.color = Color.green;
    }
	
	// Update is called once per frame
	void Update () {
        if (life < 30)
        {
            Bar.color = Color.red;
            Label.color = Color.red;
        }
        else if (life == 100)
        {
            Bar.color = Color.green;
            Label.color = Color.green;
        }
        else
        {
            Bar.color = Color.yellow;
            Label.color = Color.yellow;
        }
        if(life <= 0)
        {
            life = 0;
        }
        Label.text = life.ToString() + "%";
    }
}

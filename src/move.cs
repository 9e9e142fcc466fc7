/*
 * Lets the player fly the object in aa3[0] directly. While this component is enabled it keeps that
 * object's feixing in manual mode, turns it with A and D, fires its weapons on the mouse buttons
 * and toggles aa3[1] with Q. Disabling the component clears manual mode.
 */
using SolvoVik;
using UnityEngine;
using UnityEngine.UI;

public class move : MonoBehaviour
{
    public GameObject[] aa3;

    void Start()
    {

    }



    private void OnDisable()
    {
        if (aa3[0] != null)
            aa3[0].GetComponent<feixing>().IsManual = false;
    }


    void Update()
    {
        if (Time.timeScale == 0) return;
        if (aa3[0] == null)
        {
            return;
        }
        if (aa3[0].GetComponent<feixing>().death)
        {
            return;
        }
        // This is set again every active frame, so IsManual stays true for as long as this
        // component runs.
        aa3[0].GetComponent<feixing>().IsManual = true;
        if (Input.GetButtonUp("Fire2"))
        {
            if (aa3.Length == 3)
            {
                // Only a three-element aa3 provides a Text, which is handed to the first weapon's
                // launcher before weapon 0 fires on the Fire2 release.
                aa3[0].GetComponent<WeaponController>().WeaponLists[0].GetComponent<WeaponLauncher>().aa = aa3[2].GetComponent<Text>();
            }
            aa3[0].GetComponent<WeaponController>().LaunchWeapon(0);

        }
        if (Input.GetButton("Fire1"))
        {
            aa3[0].GetComponent<WeaponController>().LaunchWeapon(1);
            aa3[0].GetComponent<WeaponController>().LaunchWeapon(2);
        }
        // Rotate
        if (Input.GetKey(KeyCode.A))
        {
            aa3[0].transform.Rotate(0, -1f, 0);
        }
        else if (Input.GetKey(KeyCode.D))
        {
            aa3[0].transform.Rotate(0, 1f, 0);
        }
        else if (Input.GetKeyUp(KeyCode.Q))
        {
            // Q is in the same else-if chain as A and D, so the toggle is skipped on any frame
            // when either turn key is held.
            aa3[1].SetActive(!aa3[1].activeSelf);
        }


    }
}

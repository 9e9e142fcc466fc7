/*
 * Sets this object's material colour to opaque white once when it starts, replacing any tint.
 */
using UnityEngine;
//**************************************************************
public class resetMaterialColor : MonoBehaviour
{
    void Start()
    {
        GetComponent<Renderer>().material.color = new Color(1f, 1f, 1f, 1f);
    }
}//************************************

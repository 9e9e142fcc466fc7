/*
 * Reports whether the player has just released a tap or left click on an object with a given name.
 * A first-finger touch that has ended takes precedence over a mouse button release. The screen
 * point is cast as a ray from the main camera, and the first physics hit is compared by name. The
 * last ray, hit and hit object stay in static fields after each call.
 */
using UnityEngine;
//************************************************************************************************
public class InputManager : MonoBehaviour
{
    public static RaycastHit masterHitInfo;
    public static Ray masterRay;
    public static GameObject masterObjectTapped;
    //************************************************************************************************
    public static bool GetInput(string _targetName)
    {

        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended)
        {
            masterRay = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonUp(0))
        {
            masterRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        else { return false; }

        if (Physics.Raycast(masterRay, out masterHitInfo))
        {
            masterObjectTapped = masterHitInfo.transform.gameObject;


            // The name match is exact. A hit on any other object still updates masterObjectTapped
            // but returns false.
            if (masterObjectTapped.name == _targetName)
            {
                return true;
            }
            else { return false; }

        }

        else { return false; }
    }
    //************************************************************************************************
}//*******************************

/*
 * Treats the scene's bases as a graph whose edges are the node IDs in each base's nodesInReach
 * list. Awake gathers the tagged bases once. The static helpers use that array to highlight a
 * base's neighbours, find a base by node ID, and test whether one base lists another as reachable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//*****************************************************************************************
public class sceneGraph : MonoBehaviour
{

    public static GameObject[] basesInTheScene;
    //*****************************************************************************************
    void Awake()
    {
        basesInTheScene = GameObject.FindGameObjectsWithTag("Base");
    }
    //*****************************************************************************************
    IEnumerator Start()
    {
        yield return new WaitForSeconds(1f);
    }
    //*****************************************************************************************
    void debugBases()
    {
        foreach (GameObject _currentBase in basesInTheScene)
        {
            print(_currentBase.name);
        }
    }
    //*****************************************************************************************
    public static void highlightNeighbours(GameObject _selectedBase)
    {
        // Every ID in nodesInReach must match a base. For a missing ID, findObjectFromNodeID
        // returns null before isHighlighted is set.
        for (int i = 0; i < _selectedBase.GetComponent<baseManager>().nodesInReach.Length; i++)
        {
            findObjectFromNodeID(_selectedBase.GetComponent<baseManager>().nodesInReach[i]).GetComponent<baseManager>().isHighlighted = true;
        }
    }
    //*****************************************************************************************
    public static GameObject findObjectFromNodeID(int _nodeID)
    {
        GameObject _target = null;

        // The loop does not stop at a match, so if two bases share an ID the last one in the array
        // is returned. No match returns null.
        for (int i = 0; i < basesInTheScene.Length; i++)
        {
            if (basesInTheScene[i].GetComponent<baseManager>().nodeID == _nodeID)
            {
                _target = basesInTheScene[i];
            }
        }
         return _target;
    }
    //*****************************************************************************************
    public static bool checkPathBetweenBases(GameObject _recieverBase, GameObject _senderBase)
    {
        int _recieverID = _recieverBase.GetComponent<baseManager>().nodeID;
        // Only the sender's list is searched, so A may reach B while B cannot reach A.
        int[] _senderNeighbourArray = _senderBase.GetComponent<baseManager>().nodesInReach;

        int _tracker = 0;

        for (int i = 0; i < _senderNeighbourArray.Length; i++)
        {
            if(_senderNeighbourArray[i] == _recieverID){
                _tracker++;
            }
        }

        // Matches are counted rather than returned early. Any count above zero, including
        // duplicates, means a path exists.
        if (_tracker == 0)
        {
            return false;
        }
        else { return true; }
        
    }
    //*****************************************************************************************
}//***************************

/*
 * Turns the player's taps or clicks on bases into selection and send orders. While the match runs,
 * Update starts touchManager every frame. touchManager raycasts the tap, moves a selection circle
 * onto a tapped base, and drives a selection state held in static fields. A first tap on a player
 * base half-selects it, and a second tap on the same base fully selects it. A tap on another base
 * then lets the selected base create troops if the two are linked or the selected base is aerial.
 * After any hit, taps are blocked for 0.1 s, and deactiveSelection clears every base's flags.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
//**************************************************************
public class globalTouchManager : MonoBehaviour
{
    /// <summary>
    /// A scene object moved under the tapped base as a marker. It is never hidden, only moved to a
    /// fixed point when the selection is cleared.
    /// </summary>
    public GameObject selectionCircle;
    //
    Ray ray;
    RaycastHit hitInfo;

    /// <summary>
    /// The base currently under the selection circle, or null when there is none.
    /// </summary>
    public static GameObject selectionCircleTarget;

    public static GameObject[] baseObjects;
    /// <summary>
    /// The player base acting as the sender, or null when nothing is selected. selectionLevel
    /// follows it: 0 for none, 1 for half, 2 for full.
    /// </summary>
    public static GameObject selectedBase;
    public static int selectionLevel;

    public static GameObject objectTapped;

    /// <summary>
    /// Set false on each hit and set true again by reactiveTap after 0.1 s, so a single tap is not
    /// handled in several frames.
    /// </summary>
    public static bool tapEnabled;
    //**************************************************************
    void Awake()
    {
        tapEnabled = true;

        // Bases are gathered once here, and deactiveSelection resets only these.
        baseObjects = GameObject.FindGameObjectsWithTag("Base");

        // Starts as the Deactivator object, so objectTapped is not null before the first tap.
        objectTapped = GameObject.FindGameObjectWithTag("Deactivator");
    }
    //**************************************************************
    IEnumerator Start()
    {
        
        selectedBase = null;

        selectionLevel = 0;

        selectionCircleTarget = null;

        yield return new WaitForSeconds(1f);
    }
    //**************************************************************
    // Update is called once per frame
    void Update()
    {
        if (!gameManager.GameIsFinished)
        {
            // A new coroutine starts every frame, and most return at once because no tap happened.
            // Coroutines that wait before deselecting keep running alongside later ones.
            StartCoroutine(touchManager());
        }
    }
    //**************************************************************
    IEnumerator touchManager()
    {
        // A touch counts when the finger lifts, but the mouse counts when the button goes down.
        // Both are ignored while tapEnabled is false.
        if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Ended && tapEnabled == true)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
        }
        else if (Input.GetMouseButtonDown(0) && tapEnabled == true)
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        }
        
        else { yield break; }


        if (Physics.Raycast(ray, out hitInfo))
        {
            objectTapped = hitInfo.transform.gameObject;

            // Input is blocked only when something was hit, so taps on empty space do not start
            // the cooldown.
            tapEnabled = false;
            StartCoroutine(reactiveTap());


            // The circle follows the first tap on a base of any side except neutral while nothing
            // is selected. Enemy and outlander bases can be marked this way, but only player bases
            // can be selected below.
            if (objectTapped.tag == "Base" && selectedBase == null)
            {
                if (objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                    || objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy
                    || objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander)
                {
                    print("Tapped base name: " + objectTapped.name + " - " + Time.time);

                    // The circle sits slightly below and behind the base and is sized from the
                    // base's x and z scale. For example, a base of scale (2, 1, 2) gives a circle
                    // 2.6 wide and 1.2 deep.
                    selectionCircle.transform.position = (objectTapped.transform.position - new Vector3(0.0f, 0.05f, 0.35f));
                    selectionCircle.transform.localScale = new Vector3(objectTapped.transform.localScale.x * 1.3f, selectionCircle.transform.localScale.y, objectTapped.transform.localScale.z * 0.6f);

                    selectionCircleTarget = objectTapped;
                }
            }


            // A tap on the Deactivator object clears any selection. None of the Base branches
            // below can then match.
            if (objectTapped.tag == "Deactivator")
            {
                deactiveSelection();
            }


            //.............................................................. player base slecction.
            if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase == null)
            {
                // This is the first tap on a player base with nothing selected. The branches below
                // form one else-if chain, so at most one of them applies per tap.
                makeBaseHalfSelected();
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != null && selectedBase == objectTapped)
            {
                // A second tap on the same base upgrades it to full selection without clearing it
                // first.
                makeBaseFullSelected();
            }



            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.ground
                && selectedBase != objectTapped)
            {
                // A ground base may send only to a base whose node ID is listed in its
                // nodesInReach. Otherwise the selection is cleared and nothing is sent.
                if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase) == true)
                {
                    // The wait falls between setting canCreateTroops and deactiveSelection, so
                    // selectedBase and the highlights stay in place during it.
                    selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                    yield return new WaitForSeconds(0.02f);
                    deactiveSelection();
                }
                else { print("There is no way!"); deactiveSelection(); }
            }

            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.neutral
               && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.ground
               && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
               && selectedBase != objectTapped)
            {
                if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase) == true)
                {
                    selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                    yield return new WaitForSeconds(0.02f);
                    deactiveSelection();
                }
                else { print("There is no way!"); deactiveSelection(); }
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy
               && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.ground
               && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
               && selectedBase != objectTapped)
            {
                if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase) == true)
                {
                    selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                    // In the enemy ground case the selection is cleared after 0.9 s instead of the
                    // 0.02 s used in the other branches.
                    yield return new WaitForSeconds(0.9f);
                    deactiveSelection();
                }
                else { print("There is no way!"); deactiveSelection(); }
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander
               && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.ground
               && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
               && selectedBase != objectTapped)
            {
                if (sceneGraph.checkPathBetweenBases(objectTapped, selectedBase) == true)
                {
                    selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                    yield return new WaitForSeconds(0.02f);
                    deactiveSelection();
                }
                else { print("There is no way!"); deactiveSelection(); }
            }

            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.aerial
                && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != objectTapped)
            {
                // Aerial bases skip the path check and can send to any other player, neutral,
                // enemy or outlander base.
                selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                yield return new WaitForSeconds(0.02f);
                deactiveSelection();
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.neutral
                && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.aerial
                && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != objectTapped)
            {
                selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                yield return new WaitForSeconds(0.02f);
                deactiveSelection();
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.enemy
                && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.aerial
                && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != objectTapped)
            {
                selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                yield return new WaitForSeconds(0.02f);
                deactiveSelection();
            }
            else if (objectTapped.tag == "Base" && objectTapped.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.outlander
                && selectedBase != null && selectedBase.GetComponent<baseManager>().baseAppliance == baseManager.baseType.aerial
                && selectedBase.GetComponent<baseManager>().baseAlliance == baseManager.baseSide.captured
                && selectedBase != objectTapped)
            {
                selectedBase.GetComponent<baseManager>().canCreateTroops = true;
                yield return new WaitForSeconds(0.02f);
                deactiveSelection();
            }
        }
    }
    //**************************************************************
    void makeBaseFullSelected()
    {
        // Full selection adds isDoubleSelected. isHalfSelected stays true from the first tap until
        // deactiveSelection.
        objectTapped.GetComponent<baseManager>().isDoubleSelected = true;

        objectTapped.GetComponent<baseManager>().getTotalSelectedUnits();

        sceneGraph.highlightNeighbours(objectTapped);


        selectedBase = objectTapped;

        selectionLevel = 2;
    }
    //**************************************************************
    void makeBaseHalfSelected()
    {
        objectTapped.GetComponent<baseManager>().isHalfSelected = true;

        objectTapped.GetComponent<baseManager>().getTotalSelectedUnits();

        // Neighbours listed in the base's nodesInReach are highlighted at either selection level.
        sceneGraph.highlightNeighbours(objectTapped);

        selectedBase = objectTapped;

        selectionLevel = 1;
    }
    //**************************************************************
    public void deactiveSelection()
    {
        // Flags are cleared on every base, not only the selected one, so highlights from earlier
        // selections are removed too.
        for (int i = 0; i < baseObjects.Length; i++)
        {
            baseObjects[i].GetComponent<baseManager>().isHalfSelected = false;
            baseObjects[i].GetComponent<baseManager>().isDoubleSelected = false;

            baseObjects[i].GetComponent<baseManager>().isHighlighted = false;
        }

        selectedBase = null;

        selectionLevel = 0;

        // The circle is parked at a fixed point rather than hidden.
        selectionCircle.transform.position = new Vector3(-12f, 0.19f, 10f);

        selectionCircleTarget = null;
        print("Deselected all bases !");
    }
    //**************************************************************
    void playSFX(AudioClip _sfx)
    {
        // The clip is swapped even while another is playing, but playback starts only when the
        // source is idle.
        GetComponent<AudioSource>().clip = _sfx;
        if (!GetComponent<AudioSource>().isPlaying) {
            GetComponent<AudioSource>().Play();
        }
    }
    //**************************************************************
    IEnumerator reactiveTap()
    {
        // This is the cooldown length. Every started copy sets tapEnabled back to true when it
        // ends.
        yield return new WaitForSeconds(0.1f);
        tapEnabled = true;
    }
}//***************************

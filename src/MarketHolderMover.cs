/*
 * Scrolls a list along local z, either by a vertical touch drag on the right edge of the screen or
 * by the arrow keys, and keeps z between 1 and 52. When the finger lifts while z is not a whole
 * number, slideManager picks a jump size from how far the list moved since the last settle. It
 * then starts slideToSafePos, which eases z to a whole value and hands it to checkPlacement.
 * checkPlacement snaps z to the nearest slot 1, 4, 7 … 52, which is 18 slots, and turns dragging
 * back on. While a slide runs, the shared flags canSlide and sliding block new drags and stop a
 * second coroutine from starting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MarketHolderMover : MonoBehaviour {
		private float slideSpeed = 2.5f;
		private float touchDeltaPosition;
		/// <summary>
		/// False while a slide coroutine runs; slideManager ignores touch drags until
		/// checkPlacement sets it back.
		/// </summary>
		private bool canSlide;
		/// <summary>
		/// True from the release until checkPlacement, so one release starts only one slide
		/// coroutine.
		/// </summary>
		private bool sliding;
		/// <summary>
		/// The last non-zero vertical touch delta; its sign picks the direction of the slide after
		/// release.
		/// </summary>
		private float deltaSlide;
		/// <summary>
		/// The z where the last slide ended; the distance from it decides jumpOffset.
		/// </summary>
		private float previousZ;
		private int jumpOffset;
	// Use this for initialization
		private void Awake(){
				// Starts on slot 4, which Start then copies into previousZ.
				transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 4);
				canSlide = true;
				sliding = false;
		}
		private void Start () {
				Screen.sleepTimeout = SleepTimeout.NeverSleep;
				previousZ = transform.localPosition.z;
				jumpOffset = 2;
	    }
	    private void Update () {
				slideManager();
				// The clamp runs after the drag and before the keys, so a key step past 1 or 52 is
				// pulled back on the next frame.
				if(transform.localPosition.z <1){
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 1);
				}
				if(transform.localPosition.z >52){
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 52);
				}
				moveByKeyboard();
	    }
		
		
		/// <summary>
		/// Keys move z by one full slot of 3 when released, so a whole z stays whole and never
		/// triggers a slide.
		/// </summary>
		void moveByKeyboard(){
			if(Input.GetKeyUp(KeyCode.UpArrow)){
						transform.localPosition +=new Vector3(0,0,3);
				}
				if(Input.GetKeyUp(KeyCode.DownArrow)){
						transform.localPosition -=new Vector3(0,0,3);
				}
		}
		
		void slideManager(){
				if(Input.touchCount > 0 && canSlide){
						// Only touches in the rightmost 200 pixels drag the list; z moves by the
						// finger's vertical delta times 1.9, scaled by frame time.
						if(Input.GetTouch(0).position.x > Screen.width - 200){
						touchDeltaPosition = Input.GetTouch(0).deltaPosition.y;
								transform.localPosition += new Vector3(0, 0, (touchDeltaPosition*1.9f) * Time.deltaTime);
								if(touchDeltaPosition!=0){
									deltaSlide = touchDeltaPosition;
								}
						}
				}
				// Once every finger is up, a non-whole z means a drag has just ended; whole
				// values, such as the keys leave, need no slide.
				if(Input.touchCount == 0 ){
						if(transform.localPosition.z != Mathf.Ceil(transform.localPosition.z) && !sliding){
								canSlide = false;
								sliding = true;
								// The distance from previousZ picks the offset in a 2, 1, 0
								// pattern that repeats each unit, so distance plus offset covers
								// about one slot of 3. For example, going from 4 up to 5.3 is a
								// distance of 1.3, which gives offset 1 and Ceil(6.3) = 7.
								// Distances over 11 keep the previous offset.
								if(Mathf.Abs(transform.localPosition.z - previousZ) <= 1){
									jumpOffset = 2;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 1 && Mathf.Abs(transform.localPosition.z - previousZ) <= 2){
									jumpOffset = 1;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 2 && Mathf.Abs(transform.localPosition.z - previousZ) <= 3){
									jumpOffset = 0;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 3 && Mathf.Abs(transform.localPosition.z - previousZ) <= 4){
									jumpOffset = 2;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 4 && Mathf.Abs(transform.localPosition.z - previousZ) <= 5){
									jumpOffset = 1;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 5 && Mathf.Abs(transform.localPosition.z - previousZ) <= 6){
									jumpOffset = 0;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 6 && Mathf.Abs(transform.localPosition.z - previousZ) <= 7){
									jumpOffset = 2;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 7 && Mathf.Abs(transform.localPosition.z - previousZ) <= 8){
									jumpOffset = 1;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 8 && Mathf.Abs(transform.localPosition.z - previousZ) <= 9){
									jumpOffset = 0;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 9 && Mathf.Abs(transform.localPosition.z - previousZ) <= 10){
									jumpOffset = 2;
								}
								else if(Mathf.Abs(transform.localPosition.z - previousZ) > 10 && Mathf.Abs(transform.localPosition.z - previousZ) <= 11){
									jumpOffset = 1;
								}
								
								
								
								
								
								// A negative last delta continues the slide downward through
								// Floor, and any other delta slides upward through Ceil. For
								// example, going from 4 down to 3.5 gives offset 2 and Floor(1.5)
								// = 1.
								if(deltaSlide <0){
										StartCoroutine(slideToSafePos(transform.localPosition.z,1,jumpOffset));
								}
								else{
										StartCoroutine(slideToSafePos(transform.localPosition.z,-1,jumpOffset));
								}
						}
				}
		}
		
		/// <summary>
		/// Eases z from _myPos to the target over about 1/slideSpeed = 0.4 s, one step per frame,
		/// then settles the list.
		/// </summary>
		IEnumerator slideToSafePos(float _myPos, int _dir, int _jumpOffset){
				float t = 0;
				if(_dir== -1){//slide forward
						while(t <=1){
								t += Time.deltaTime * slideSpeed;
								// SmoothStep clamps t to 1, so the last frame lands exactly on the
								// ceiling target.
								this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, Mathf.SmoothStep(_myPos, Mathf.Ceil(_myPos+_jumpOffset), t));
								print(t);						
							yield return 0;
						}
						// Settles where the list stands, also when the clamp or an arrow key moved
						// it after the last step, so the flags are always reset.
										touchDeltaPosition=0;
										// This is stored before checkPlacement runs, so it holds
										// where the ease ended rather than the snapped slot.
										previousZ = this.transform.localPosition.z;
										checkPlacement(this.transform.localPosition.z);
										yield break;
				}
				else{
						while(t <=1){
								t += Time.deltaTime * slideSpeed;
								// Mirrors the upward branch, but Floor rounds away from the start
								// in the downward direction.
								this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, Mathf.SmoothStep(_myPos, Mathf.Floor(_myPos-_jumpOffset), t));						
								yield return 0;
						}
						
										touchDeltaPosition=0;
										previousZ = this.transform.localPosition.z;
										checkPlacement(this.transform.localPosition.z);
										yield break;
				}
		}
		
		void checkPlacement(float _pos){
				// Exact float modulo; Ceil, Floor, the clamp and the keys leave z whole. Off-slot
				// values move one step back to the nearest slot, e.g. 5 goes to 4 and 6 goes to 7.
				if((transform.localPosition.z + 2) % 3 == 0){
						canSlide = true;
						sliding = false;
				}
				else{
						int targetZ=0;
						if((transform.localPosition.z + 1) % 3 == 0){
								targetZ = (int)transform.localPosition.z -1;
							}
						else if (transform.localPosition.z % 3 == 0){
								targetZ = (int)transform.localPosition.z +1;
						}
						transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, targetZ);
						canSlide = true;
						sliding = false;
				}
		}
}

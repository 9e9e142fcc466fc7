/*
 * Maps bonus IDs 1 to 18 to a short title and a one-line description through two static Hashtables
 * keyed by int. Each getter builds its table anew on every call and only then looks the ID up, so
 * the static fields just hold whatever the latest call built.
 */
using UnityEngine;
using System.Collections;

public class bonusInfoHolder : MonoBehaviour {

	public static Hashtable bonusTitleTable, bonusInfoTable;

	public static string getBonusTitle (int _bonusID) {
		
		// A fresh table on each call, so any outside change to the static field is replaced before
		// the lookup.
		bonusTitleTable = new Hashtable();
		
		bonusTitleTable[1]= "Spy V.1"; 
		bonusTitleTable[2]= "Spy V.2"; 
		bonusTitleTable[3]= "Fortification V.1";
		bonusTitleTable[4]= "Fortification V.2";
		bonusTitleTable[5]= "FastGrow V.1";
		bonusTitleTable[6]= "FastGrow V.2";
		bonusTitleTable[7]= "Reinforcement V.1";
		bonusTitleTable[8]= "Reinforcement V.2";
		bonusTitleTable[9]= "Enemy Base Shrinker";
		bonusTitleTable[10]= "Enemy Fortify Destroyer";
		bonusTitleTable[11]= "Aerial Bombardment";
		bonusTitleTable[12]= "Ground Mortar";
		bonusTitleTable[13]= "Crazy Attack";
		bonusTitleTable[14]= "Aid from Heaven";
		bonusTitleTable[15]= "EMP-Bomb";
		bonusTitleTable[16]= "Double Time";
		bonusTitleTable[17]= "Pull Over";
		bonusTitleTable[18]= "Mind Freezer";

		
		// Only keys 1 to 18 exist. The int argument is boxed and matches the boxed int keys stored
		// above.
		return bonusTitleTable[_bonusID].ToString();
	}

	public static string getBonusInfo (int _bonusID) { 
		
		// Rebuilt per call like the title table, with the same 1 to 18 keys in the same order.
		bonusInfoTable = new Hashtable();
		
		bonusInfoTable[1]= "Shows enemy population for 15 seconds"; 
		bonusInfoTable[2]= "Shows enemy population for entire game season"; 
		bonusInfoTable[3]= "Upgrades a base fortification level 1 to level 2";
		bonusInfoTable[4]= "Upgrades a base fortification level 1 or 2 to level 3 (Max)";
		bonusInfoTable[5]= "Increase the capacity and breedFactor of your base";
		bonusInfoTable[6]= "Super Increase of the capacity and breedFactor of your base";
		bonusInfoTable[7]= "You can call for a group of 20 unit to fight by your side";
		bonusInfoTable[8]= "Ability to call for a group of 50 unit to fight for you";
		bonusInfoTable[9]= "Shrink enemy base size and decrease it's Rate of production";
		bonusInfoTable[10]= "Destroy enemy base's defensive layer and lighten it's defence";
		bonusInfoTable[11]= "Call for a huge B-52 plane that bombard all enemy bases";
		bonusInfoTable[12]= "Mortar attack destroys 75% of the units inside selected Base";
		bonusInfoTable[13]= "Player's troop gain a 2x power of attack for 15 seconds";
		bonusInfoTable[14]= "A massive friendly plane enters the scene and helps player";
		bonusInfoTable[15]= "Huge EMP-Bomb explodes and destroy all living creatures";
		bonusInfoTable[16]= "Movement speed of friendly units will increase for 15 seconds";
		bonusInfoTable[17]= "Movement speed of enemy units greatly decrease for 15 seconds";
		bonusInfoTable[18]= "Enemy A.I will not be able to do any attack for 15 seconds";
		
		// levelLoaderManager passes the slot values it read from PlayerPrefs here. Those are 1 to
		// 18 for a filled slot and 0 for an empty one.
		return bonusInfoTable[_bonusID].ToString();
	}

	
}

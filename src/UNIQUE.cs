/*
 * Gives each instance, at Awake, a number from a shared static counter that starts at 1 and rises
 * by one.
 */
using UnityEngine;

public class UNIQUE : MonoBehaviour {
	private int _uniqueID;

	private static int _staticUniqueID = 0;
	private static int getStaticUnique(){
		return ++_staticUniqueID;
	}

	void Awake(){
		_uniqueID = getStaticUnique();
	}

	public int getUnique(){
		return _uniqueID;
	}
}

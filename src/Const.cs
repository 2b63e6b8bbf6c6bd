/*
 * Holds a static total level count of 98 that any script can read without an instance.
 */
using UnityEngine;

public class Const : MonoBehaviour {

    public static int totalLevel = 98;
}

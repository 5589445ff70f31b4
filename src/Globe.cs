/*
 * Static scene name handed from one scene to the loader.
 */
using UnityEngine;

public class Globe : MonoBehaviour {

	public static string loadName;

}

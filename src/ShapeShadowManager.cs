/*
 * Holds only a shared GameInfo reference and has no behaviour.
 */
using UnityEngine;
using System.Collections;

public class ShapeShadowManager : MonoBehaviour {

	public static GameInfo gameInfo;
}

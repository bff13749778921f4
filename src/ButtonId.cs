/*
 * Attaches two strings and an integer level to a GameObject as component data.
 */
using UnityEngine;

public class ButtonId : MonoBehaviour
{
	public string who;
	public string id;
	public int idLevel;
}

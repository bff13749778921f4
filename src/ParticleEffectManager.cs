using UnityEngine;
using System.Collections;

public class ParticleEffectManager : MonoBehaviour {

	public static GameInfo gameInfo;
	public static Transform particlePanel;

	// A copy of the item-blow prefab at the cell; the caller destroys it.
	public static GameObject createItemBombEffect(int index) {
		GameObject effect = (GameObject)Instantiate(GameManager.instance.itemBlowParticlePrefab);
		effect.transform.parent = particlePanel;
		effect.transform.localPosition = Utils.GetPosition(index, gameInfo.rowLength, gameInfo.colLength);
		effect.transform.localScale = Vector3.one;
		effect.SetActive(true);
		return effect;
	}
}

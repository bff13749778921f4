/*
 * Keeps a pool of effect sprites and plays a short scale-then-fade flash at a board cell. Each
 * instance, unless its object is named ItemIndicator, adds itself to a static list in Awake and
 * hides itself in Start. Spawn reuses the first inactive one and places it through Utils, using
 * the board size in the shared gameInfo. For the transform type, Spawn starts a tween that grows
 * the sprite to three times the cell scale; when that tween completes, the sprite fades out and is
 * deactivated, which returns it to the pool. gameInfo must be assigned before Spawn or
 * transformAction runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EffectManager : MonoBehaviour {

    // Effect times
    public const float TRANSFORM_SCALE_TIME = 0.4f;
    public const float FADE_TIME = 0.2f;
    public const float BOMB_SCALE_TIME = 0.5f;

    // enumeration
    public enum Type{
        transform,
        bomb
    }

    // For complete activate/deactivate on EffectManager instance
    public static GameInfo gameInfo;
    /// <summary>
    /// Pool of registered effects, where an inactive GameObject counts as free. The first Awake
    /// creates the list, and it is set back to null when the last instance is destroyed.
    /// </summary>
    static List<EffectManager> effectList;

    // static method

    // activate
    public static EffectManager Spawn(int boardIndex, Type type) {
        // Returns null when every pooled effect is active, so callers must handle a null result.
        EffectManager instance = getInstance();
        if (instance == null) {
            return null;
        }
		
        // Stops any tweens left on the reused object so an earlier scale does not keep running on
        // it.
        iTween.Stop(instance.gameObject);

        UISprite sprite = instance.gameObject.GetComponent<UISprite>();

        sprite.depth = 4;
        // Resets the sprite to opaque white, since disappear fades it out before the object is
        // deactivated.
        sprite.color = new Color32(255, 255, 255, 255);
        instance.gameObject.SetActive(true);

        instance.gameObject.transform.localPosition = Utils.GetPosition(boardIndex,
            gameInfo.rowLength, gameInfo.colLength);

        switch (type) {
            case Type.transform:
                sprite.spriteName = "eff_yellow_special";
                instance.gameObject.transform.localScale = 
                    Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);
                instance.transformAction();
                break;
        }
		
        // Runs after the sprite name is set so the sizing uses the chosen image.
        sprite.MakePixelPerfect();

        return instance;
    }
	
    private static EffectManager getInstance() {
        foreach (EffectManager effect in effectList) {
            // The first inactive object in registration order is the one reused.
            if (!effect.gameObject.activeSelf) {
                return effect;
            }
        }

        return null;
    }

    // Called by Unity API

    protected void Awake() {
        // Objects named ItemIndicator are kept out of the pool, so Spawn never hands them out.
        if (gameObject.name == "ItemIndicator") {
        } else {
            if (effectList == null) {
                effectList = new List<EffectManager>();
            }

            effectList.Add(this);
        }
    }

    protected void OnDestroy() {
        if (gameObject.name == "ItemIndicator") {
        } else {
            effectList.Remove(this);

            if (effectList.Count == 0) {
                effectList = null;
            }
        }
    }

    protected void OnDisable() {
        if (gameObject.name == "ItemIndicator") {
        } else {
        }
    }

    protected void OnEnable() {
    }

    protected void Start() {
        // Hides each pooled instance after setup, so every instance starts out free.
        gameObject.SetActive(false);
    }

    protected void Update() {
    }

    /// <summary>
    /// An effect that leaves every camera's view is deactivated and so returned to the pool.
    /// </summary>
    protected void OnBecameInvisible() {
        gameObject.SetActive(false);
    }

    // For Animation


    // Object SetActive deactivate

    protected void deactiveObject() {
        // The rotation from markedItemIndicator loops forever, so it has to be stopped by name
        // here.
        iTween.StopByName(gameObject, "itemRotationTween");
        gameObject.SetActive(false);
    }

    // for special item transform animation

    public void transformAction() {
        // Scale up And then fading
        iTween.StopByName(gameObject, "effectTransformTween");		
		
        // The target is three times the cell scale, e.g. a scale of (0.5, 0.5) grows to (1.5, 1.5)
        // over 0.4 s with easeOutExpo.
        Vector3 itemScale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);

        Hashtable iTweenValue = iTween.Hash("name", "effectTransformTween"
        , "x", itemScale.x * 3f
        , "y", itemScale.y * 3f
        , "time", TRANSFORM_SCALE_TIME
        , "easeType", iTween.EaseType.easeOutExpo
        , "islocal", true
        );
        // iTween calls disappear on this object once the scale finishes, which chains scale, then
        // fade, then deactivate.
        iTweenValue.Add("oncomplete", "disappear");
        iTweenValue.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(gameObject, iTweenValue);
    }

    // for disappear effects.
    public void disappear() {
        Utils.FadeOut(gameObject, FADE_TIME, 0f, 0f);
        // Deactivates exactly when the 0.2 s fade ends, which frees the object for reuse.
        Invoke("deactiveObject", FADE_TIME);
    }

    // for special item indicating.

    public void markedItemIndicator() {
        gameObject.SetActive(true);

        // Adds a 360 degree turn every 2 s, and the loop runs until deactiveObject stops it by
        // name.
        Hashtable iTweenValue = iTween.Hash("name", "itemRotationTween"
        , "z", 360f
        , "time", 2f
        , "islocal", true
        , "looptype", iTween.LoopType.loop
        , "easeType", iTween.EaseType.linear
        );

        iTween.RotateAdd(gameObject, iTweenValue);
    }

    public void disappearWithDelay(float delayTime) {
        Invoke("deactiveObject", delayTime);
    }
}

/*
 * Drives named one-off UI objects: a bomb that flies to a cell, a short comment text, a game-over
 * banner, highlight text and a new-record mark. Each instance adds itself to a static list in
 * Awake and hides itself in Start. Spawn finds an instance by GameObject name, sets its active
 * state and stops its tweens, and the caller then invokes one of the show or move methods on it.
 * Animations use iTween for scaling and moving, Invoke for timed deactivation, and NGUI tweens
 * plus Utils helpers for fades and text. Board positions come from the shared gameInfo, which must
 * be set before moveBombToSelectedShape runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OtherShapeManager : MonoBehaviour {

    // Tween times
    public const float BOMB_MOVE_TIME = 0.6f;
    public const float COMMENT_FADE_OUT_DURATION = 0.5f;
    public const float TEXT_DURATION = 1f;

    public const float HIGHLIGHT_SCALE_WIDTH = 0.25f;
    public const float HIGHLIGHT_SCALE_TO_NONE = 0.3f;

    public const float HIGHLIGHT_TEXT_DURATION = 0.75f;

    public const float GAMEOVER_MOVE_TWEEN = 0.5f;

    // This is reference variables.
    public static GameInfo gameInfo;

    public enum SpeedType {slow, normal, fast};

    // instance pool
    static List<OtherShapeManager> mainList;

    // Item bomb particle instance
    GameObject itemBombInstance = null;

    // For member variables
    protected int triggerIndex = -1; // store a board block which become triggered.
    protected SpeedType speedType = SpeedType.normal;

    // static method

    public static OtherShapeManager Spawn(string gameObjectName, bool isActive = true) {
        OtherShapeManager instance = getInstance(gameObjectName);

        if (instance == null) {
            return null;
        }

        // When isActive is false, the object is returned hidden.
        instance.gameObject.SetActive(isActive);

        iTween.Stop(instance.gameObject);

        // if called board's mark object.
        if (gameObjectName == "BoardMark") {
            // The BoardMark object is always placed at (-15, 60) in local space.
            instance.gameObject.transform.localPosition
                = new Vector2( -15, 60f);
        }
        return instance;
    }

    static OtherShapeManager getInstance(string name) {
        if (mainList == null) {
            return null;
        }
        foreach (OtherShapeManager main_other in mainList) {
            if (main_other.gameObject.name == name) {
                return main_other;
            }
        }
        return null;
    }

    // Called by Unity API

    protected void Awake() {
        if (mainList == null) {
            mainList = new List<OtherShapeManager>();
        }

        mainList.Add(this);
    }

    protected void OnDestroy() {
        mainList.Remove(this);

        if (mainList.Count == 0) {
            mainList = null;
        }
    }

    protected void OnDisable() {

    }

    protected void OnEnable() {

    }

    protected void Start() {
        gameObject.SetActive(false);
    }

    protected void Update() {
    }

    protected void OnBecameInvisible() {
        gameObject.SetActive(false);
    }

    protected void deactiveObject() {
        gameObject.SetActive(false);
    }

    // For moving bomb diagonal

    public void moveBombToSelectedShape(int selectedIndex) {
        triggerIndex = selectedIndex;
        // Starts from a fixed local position and unit scale on every call, so earlier runs do not
        // change the path.
        gameObject.transform.localPosition = new Vector3(-257f, -345f);     // For 320x480 screen size.
        gameObject.transform.localScale = Vector3.one;

        Vector3 position = Utils.GetPosition(selectedIndex, gameInfo.rowLength, gameInfo.colLength);
        float cellWidth = Utils.GetCellWidth(gameInfo.rowLength, gameInfo.colLength);

        Hashtable iTweenValue = iTween.Hash( 
            "name", "bombMoveTween"
            ,"x", position.x
            , "y", position.y
            , "time", BOMB_MOVE_TIME
            , "easetype", iTween.EaseType.easeInOutCubic
            , "islocal", true
        );

        // onBombMoveCompleted runs when the move ends. The scale tween uses the same 0.6 s, so
        // both finish together.
        iTweenValue.Add("oncomplete", "onBombMoveCompleted");
        iTweenValue.Add("oncompletetarget", gameObject);
        
        iTween.MoveTo(gameObject, iTweenValue);

        iTweenValue = iTween.Hash( 
            "name", "bombScaleTween"
            , "x", cellWidth / 90f
            , "y", cellWidth / 90f
            , "time", BOMB_MOVE_TIME
            , "islocal", true
        );

        iTween.ScaleTo(gameObject, iTweenValue);
    }

    protected void onBombMoveCompleted() {
        // Stops both tweens by name before hiding the bomb.
        iTween.StopByName(gameObject, "bombMoveTween");
        iTween.StopByName(gameObject, "bombScaleTween");
        gameObject.SetActive(false);

        if (triggerIndex >= 0) {
            // Keeps a handle to the particle object so it can be destroyed 0.5 s later.
            itemBombInstance = ParticleEffectManager.createItemBombEffect(triggerIndex);
            Invoke("destroyBombItemInstance", 0.5f);
        }
    }

    void destroyBombItemInstance() {
        // Unity's bool conversion is false for an object that is already destroyed, so a destroyed
        // particle object is skipped.
        if (itemBombInstance) {
            GameObject.DestroyImmediate(itemBombInstance);
            itemBombInstance = null;
        }
    }

    // For Good comment　mark

    public void showGoodComment(string label) {
        // Cancels a pending hide from an earlier call, so showing again restarts the 1.5 s
        // lifetime.
        CancelInvoke("deactiveObject");

        gameObject.transform.localPosition = new Vector3(0, 100f);
        TweenAlpha twa = gameObject.GetComponent<TweenAlpha>();
        twa.delay = 1f;
        twa.from = 1f;
        twa.to = 0f;
        twa.duration = 0.5f;
        // Reset before playing so the fade starts at alpha 1 on every call. The fade runs from 1 s
        // to 1.5 s and ends as deactiveObject fires.
        twa.ResetToBeginning();
        twa.style = UITweener.Style.Once;
        twa.PlayForward();

        Utils.SetText(gameObject, label);

        Invoke("deactiveObject", 1.5f);
    }

    // For Game over　mark

    public void showGameOver(float delayTime = 0.0f) {
        gameObject.transform.localPosition = new Vector3( 0, 50f );
        // Starts wide and flat at 1.7 by 0.3, then scales to 1 by 1 over 0.25 s after the delay.
        gameObject.transform.localScale = new Vector3(1.7f, HIGHLIGHT_SCALE_TO_NONE);

        gameObject.SetActive(true);

        Hashtable iTweenValue = iTween.Hash(
            "name", "gameOverScaleWidth"
            , "x", 1f
            , "y", 1f
            , "time", HIGHLIGHT_SCALE_WIDTH
            , "delay", delayTime
            , "easetype", iTween.EaseType.linear
            , "islocal", true
        );

        iTween.ScaleTo( gameObject, iTweenValue );
    }

    public void gameOverMoveUp(float delayTime = 0.0f) {
        // Moves only y, to 450 in local space, over 0.5 s.
        Hashtable iTweenValue = iTween.Hash(
            "name", "gameOverMoveUp"
            , "y", 450f
            , "time", GAMEOVER_MOVE_TWEEN
            , "delay", delayTime
            , "easetype", iTween.EaseType.linear
            , "islocal", true
        );

        iTween.MoveTo( gameObject, iTweenValue );
    }

    // For Highlight mark

    public void showHighlightText(string label, float delayTime = 0f, SpeedType speedType = SpeedType.normal) {
        CancelInvoke("deactiveObject");
        Utils.SetText(gameObject, label);

        // Both branches store speedType for onShowHighlightTextDelay to read. With a delay, the
        // text is set now but the object is positioned and shown later.
        if (delayTime > 0f) {
            this.speedType = speedType;
            Invoke("onShowHighlightTextDelay", delayTime);
        } else {
            this.speedType = speedType;
            onShowHighlightTextDelay();
        }
    }

    void onShowHighlightTextDelay() {
        gameObject.transform.localPosition = new Vector3(0, 50f);
        gameObject.transform.localScale = new Vector3(1.7f, HIGHLIGHT_SCALE_TO_NONE);

        gameObject.SetActive(true);

        float duration = HIGHLIGHT_TEXT_DURATION;

        // The hold time of 0.75 s is halved to 0.375 s for fast or doubled to 1.5 s for slow, and
        // speedType is reset to normal after use.
        if (speedType == SpeedType.fast) {
            duration /= 2f;
            speedType = SpeedType.normal;
        }

        if (speedType == SpeedType.slow) {
            duration *= 2f;
            speedType = SpeedType.normal;
        }


        Hashtable iTweenValue = iTween.Hash(
            "name", "highlightScaleWidth"
            , "x", 1f
            , "y", 1f
            , "time", HIGHLIGHT_SCALE_WIDTH
            , "easetype", iTween.EaseType.linear
            , "islocal", true
        );

        iTween.ScaleTo(gameObject, iTweenValue);

        // Shrinks to zero after the widen (0.25 s) plus the hold, e.g. at normal speed the shrink
        // starts at 1.0 s.
        iTweenValue = iTween.Hash(
            "name", "highlightScaleNone"
            , "x", 0f
            , "y", 0f
            , "time", HIGHLIGHT_SCALE_TO_NONE
            , "delay", HIGHLIGHT_SCALE_WIDTH + duration
            , "easetype", iTween.EaseType.easeOutExpo
            , "islocal", true
        );

        iTween.ScaleTo(gameObject, iTweenValue);
        // Deactivates when the shrink ends, e.g. 0.25 + 0.75 + 0.3 = 1.3 s at normal speed.
        Invoke("deactiveObject", HIGHLIGHT_SCALE_WIDTH + duration + HIGHLIGHT_SCALE_TO_NONE);
    }

    // New record mark..

    public void showNewScoreRecord(float delayTime = 0f) {
        gameObject.SetActive(true);
        // Starts at triple size and settles to 1 with easeOutBack over 1 s, alongside a
        // Utils.FadeIn call given the same delay.
        gameObject.transform.localScale = new Vector3(3f, 3f);

        Hashtable iTweenValue = iTween.Hash(
            "name", "recordScale"
            , "x", 1f
            , "y", 1f
            , "time", 1f
            , "easetype", iTween.EaseType.easeOutBack
            , "islocal", true
            , "delay", delayTime
        );

        iTween.ScaleTo( gameObject, iTweenValue );

        Utils.FadeIn( gameObject, 1f, 1f, delayTime );
    }
}

/*
 * Shows floating score labels over matched board cells, drawn from a pool of label objects. Each
 * label adds itself to a static list in Awake and hides itself in Start. For a normal match, Spawn
 * takes a free label and showNormalMatch stores the cell and score. Then, right away or after a
 * delay, showScore colors the text by the cell's board value, places it a quarter cell up and
 * right of the cell, and tweens it upward before it fades and deactivates. Only one special label
 * at a time is tracked, in the static specialMatched field. showSpecialMatch starts it at 0 and
 * moves it toward y 350, updateSpecialScore rewrites its text, and hideSpecialMatch waits 1 s,
 * fades it for 0.7 s and clears the slot. gameInfo must be set before any of these run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MatchedScoreManager : MonoBehaviour {

    public static GameInfo gameInfo = null;

    const float MOVE_DISTANCE = 130f;
    const float MOVING_TIME = 1f;
    const float NORMAL_FADE_TIME = 0.2f;
    const float LABEL_SIZE_MULTIPLIER = 1.3f;
    const float NORMAL_FONT_SIZE_AMPLIFIER = 1.3f;
    const float SPECIAL_FONT_SIZE_AMPLIFIER = 1.8f;
    const float SPECIAL_FADE_TIME = 0.7f;

    /// <summary>
    /// Free labels are the inactive ones. The list is null before the first Awake and after the
    /// last OnDestroy.
    /// </summary>
    static List<MatchedScoreManager> scoreList = null;
    /// <summary>
    /// Indexed by the board cell value read in showScore. Every entry has alpha 0, so the label
    /// starts invisible until activeObject raises the alpha to 255 when the move tween starts.
    /// </summary>
    static Color32[] colorArray = null;

    /// <summary>
    /// Holds the single special label. While it is non-null, further showSpecialMatch calls do
    /// nothing.
    /// </summary>
    static MatchedScoreManager specialMatched = null;

    // Instance information.

    int boardIndex;
    int scoreValue;

    // for static method.

    public static MatchedScoreManager Spawn() {
        // Returns null when all labels are active. Spawn neither activates nor positions the
        // label; showNormalMatch does that.
        MatchedScoreManager instance = getInstance();
        if (instance == null) {
            return null;
        }
		
        return instance;
    }

    // for special matching.

    public static void showSpecialMatch(int boardIndex) {
        if (specialMatched != null) {
            return;
        }

        // If no label is free, the slot stays null, so a later call can try again.
        specialMatched = getInstance();
        if (specialMatched == null) {
            return;
        }
        specialMatched.gameObject.SetActive(true);
		
        Vector3 score_scale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);
        specialMatched.gameObject.transform.localScale = new Vector3(
            score_scale.x * SPECIAL_FONT_SIZE_AMPLIFIER, 
            score_scale.y * SPECIAL_FONT_SIZE_AMPLIFIER
        );

        // Transform local position
        Vector3 position = Utils.GetPosition(boardIndex, gameInfo.rowLength, gameInfo.colLength);

        // Shifts the label by a quarter cell, e.g. a cell width of 80 moves it 20 right and 20 up
        // from the cell's position.
        float displacement = Utils.GetCellWidth( gameInfo.rowLength, gameInfo.colLength ) * 0.25f;

        specialMatched.gameObject.transform.localPosition 
            = new Vector3( position.x + displacement, position.y + displacement);

        UILabel scoreLabel = specialMatched.gameObject.GetComponent<UILabel>();
        scoreLabel.text = "0";
		
        TweenColor twc = specialMatched.gameObject.GetComponent<TweenColor>();
        twc.enabled = true;

        Vector3 target_pos = specialMatched.gameObject.transform.localPosition;
        // Moves straight up in local space to y 350 over 5 s, keeping the current x.
        Vector3 target = new Vector3(target_pos.x, 350f);

        Hashtable iTweenValue = iTween.Hash("name", "specialMoveScoreTween"
        , "x", target.x
        , "y", target.y
        , "time", 5f
        , "islocal", true
        );
        iTween.MoveTo(specialMatched.gameObject, iTweenValue);
    }

    // for update value when item reached

    public static void updateSpecialScore(int value) {
        if (specialMatched == null) {
            return;
        }
        UILabel scoreLabel = specialMatched.gameObject.GetComponent<UILabel>();
        // The "#,##0" format inserts the culture's group separator, e.g. 12345 becomes 12,345 in a
        // culture that uses commas.
        scoreLabel.text = value.ToString("#,##0");
    }

    // hide special score.

    public static void hideSpecialMatch() {
        if (specialMatched == null) {
            return;
        }

        // Skips when a hide is already pending, so repeated calls do not queue a second fade.
        if (specialMatched.IsInvoking("specialMoveUpComplete")) {
        }else{
            specialMatched.Invoke("specialMoveUpComplete", 1f);
        }
    }

    protected void specialMoveUpComplete() {
        if (specialMatched == null) {
            return;
        }
        Utils.FadeOut(specialMatched.gameObject, SPECIAL_FADE_TIME, 0f, 0f);
        // Runs on the special label itself, and the scheduled end lasts the same 0.7 s as the
        // fade.
        Invoke("specialFadeOutComplete", SPECIAL_FADE_TIME);
    }

    protected void specialFadeOutComplete() {
        if (specialMatched == null) {
            return;
        }
        // Stops the color tween and the move, then frees both the object and the slot so that a
        // new special match can be shown.
        TweenColor twc = specialMatched.gameObject.GetComponent<TweenColor>();
        twc.enabled = false;
        iTween.StopByName(specialMatched.gameObject, "specialMoveScoreTween");
        specialMatched.gameObject.SetActive(false);
        specialMatched = null;
    }

    static MatchedScoreManager getInstance() {
        foreach (MatchedScoreManager score in scoreList) {
            if (!score.gameObject.activeSelf) {
                return score;
            }
        }

        return null;
    }

    // Called by Unity API

    protected void Awake() {
        // Built once and shared by all instances.
        if (colorArray == null) {
            colorArray = new Color32[] {
                new Color32(255, 255, 255, 0)
                , new Color32(251, 225, 0, 0)
                , new Color32(255, 139, 139, 0)
                , new Color32(75, 133, 255, 0)
                , new Color32(240, 127, 249, 0)
                , new Color32(41, 239, 231, 0)
                , new Color32(186, 255, 146, 0)
            };
        }

        if (scoreList == null) {
            scoreList = new List<MatchedScoreManager>();
        }

        scoreList.Add(this);
    }

    protected void OnDestroy() {
        scoreList.Remove(this);

        if (scoreList.Count == 0) {
            scoreList = null;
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
        // A label that goes off-screen is returned to the pool.
        gameObject.SetActive(false);
    }

    // for iTween Callback
    
    protected void deactiveObject() {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Called by iTween when the move starts. showScore sets a color with alpha 0, so the label
    /// becomes visible only after the 0.08 s delay.
    /// </summary>
    public void activeObject() {
        UILabel scoreLabel = gameObject.GetComponent<UILabel>();
        Color32 color32 = scoreLabel.color;
        color32.a = 255;
        scoreLabel.color = color32;
    }
    
    // moveUp
    
    protected void moveUp() {
        iTween.StopByName(gameObject, "moveScoreTween");
        // Transform position
        Vector3 position = gameObject.transform.localPosition;
        // The target is 130 above the current y, capped at 350, e.g. from y 260 the target is 350
        // rather than 390.
        float displacement = position.y + MOVE_DISTANCE;

        if (displacement >= 350f) {
            displacement = 350f;
        }
        Vector3 target = new Vector3(position.x, displacement);

        Hashtable iTweenValue = iTween.Hash("name", "moveScoreTween"
        , "x", target.x
        , "y", target.y
        , "time", MOVING_TIME
        , "delay", 0.08f
        , "islocal", true
        );
        iTweenValue.Add("onstart", "activeObject");
        iTweenValue.Add("onstarttarget", gameObject);
        // Chains the fade once the move finishes.
        iTweenValue.Add("oncomplete", "moveUpComplete");
        iTweenValue.Add("oncompletetarget", gameObject);
		
        iTween.MoveTo(gameObject, iTweenValue);
    }

    protected void moveUpComplete() {
        Utils.FadeOut(gameObject, NORMAL_FADE_TIME, 0f, 0f);
        // Deactivates when the 0.2 s fade ends, which returns the label to the pool.
        Invoke("deactiveObject", NORMAL_FADE_TIME);
    }

    // Show score

    public void showNormalMatch(int boardIndex, int scoreValue, float delayTime = 0f) {
        this.boardIndex = boardIndex;
        this.scoreValue = scoreValue;

        // With no delay, the score shows now. Otherwise the label is activated at once so
        // getInstance cannot hand it out during the wait, and showScore runs later.
        if (delayTime == 0f) {
            showScore();
        } else {
            gameObject.SetActive(true);
            Invoke("showScore", delayTime);
        }
    }

    protected void showScore() {
        // Clears tweens left over from a previous use of this pooled label.
        iTween.Stop(gameObject);

        UILabel scoreLabel = gameObject.GetComponent<UILabel>();
        scoreLabel.text = scoreValue.ToString("#,##0");

        int boardColor = gameInfo.boards[boardIndex];
        // Board values outside the color table keep the label's current color.
        if (boardColor < colorArray.Length) {
            scoreLabel.color = colorArray[boardColor];
        }

        gameObject.SetActive(true);

        Vector3 score_scale = Utils.GetScale(gameInfo.rowLength, gameInfo.colLength);
        gameObject.transform.localScale = new Vector3(score_scale.x * NORMAL_FONT_SIZE_AMPLIFIER, 
            score_scale.y * NORMAL_FONT_SIZE_AMPLIFIER);

        // Transform local position
        Vector3 position = Utils.GetPosition(boardIndex, gameInfo.rowLength, gameInfo.colLength);

        float displacement = Utils.GetCellWidth( gameInfo.rowLength, gameInfo.colLength ) * 0.25f;

        gameObject.transform.localPosition 
            = new Vector3( position.x + displacement, position.y + displacement);
        // The position must be set before moveUp, because moveUp computes its target from the
        // current localPosition.
        moveUp();
    }
}

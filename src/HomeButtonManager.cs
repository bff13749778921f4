/*
 * Keeps a static registry of live HomeButtonManager components so callers can fetch one by
 * GameObject name, then drives that object's iTween scale, move, rotate and fade animations for
 * logos, common buttons and mode buttons. Spawn finds the registered instance, sets its active
 * state, stops its tweens and, for the three mode buttons, binds the matching text label under
 * SelectModeManager. Most animations chain through iTween oncomplete callbacks given by method
 * name, so a show tween ends by clearing itself or starting a loop, and a hide tween ends by
 * deactivating the object. Mode selection is a four-step chain started by selectMode that moves,
 * pulses, enlarges and finally deactivates the button and its label.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeButtonManager : MonoBehaviour {

    // ****************************************************************************
    // 전역 상수(tween time, 설정값 등)
    public const float COMMON_TWEEN_TIME = 0.6f;
    public const float MODE_TWEEN_TIME = 1.5f;
    public const float MODE_TEXT_FADEIN_TIME = 0.5f;
    /// <summary>
    /// Also used as a delay before hiding and selecting, so the label's fade-out finishes before
    /// the button starts moving.
    /// </summary>
    public const float MODE_TEXT_FADEOUT_TIME = 0.3f;

    public static GameInfo gameInfo;

    /// <summary>
    /// Returns null when no registered instance has exactly this name, for example before any Awake
    /// has run. Stopping every tween first clears loops left over from an earlier showing.
    /// </summary>
    public static HomeButtonManager Spawn(string gameObjectName, bool isActive = true)
    {
        HomeButtonManager obj = getInstance(gameObjectName);
        if (obj == null) {
            return null;
        }
        obj.gameObject.SetActive (isActive);
        iTween.Stop (obj.gameObject);

        // Any name other than these three leaves modeLabel as it was, so later mode animations
        // only work on the three mode buttons.
        switch (obj.gameObject.name) {
        case "ArcadeMode":
            obj.modeLabel = SelectModeManager.instance.transform.FindChild ("ArcadeText").gameObject;
            break;
        case "CrushMode":
            obj.modeLabel = SelectModeManager.instance.transform.FindChild ("CrushText").gameObject;
            break;
        case "SurvivalMode":
            obj.modeLabel = SelectModeManager.instance.transform.FindChild ("SurvivalText").gameObject;
            break;
        }

        return obj;
    }

    // ****************************************************************************
    // private method

	#region Tween stuffs

    protected void OnBecameInvisible()
    {
        // Unity calls this when the renderer is no longer seen by any camera.
        gameObject.SetActive(false);
    }

    protected void deactiveObject()
    {
        gameObject.SetActive(false);
    }

    private void removeTween()
    {
        // Used as the oncomplete callback of show tweens and stops every tween on this object.
        iTween.Stop(gameObject);
    }

    public void showGameLogo()
    {
        gameObject.SetActive(true);
        // The logo starts at double size and shrinks back to 1 with easeOutBack while fading in
        // over the same 0.6 seconds.
        Utils.FadeIn(gameObject, COMMON_TWEEN_TIME, 1f, 0);
        this.gameObject.transform.localScale = new Vector3(2.0f, 2.0f);
        Hashtable param = iTween.Hash("name", "scaleGameLogoTween", "x", 1.0f, "y", 1.0f, "time", COMMON_TWEEN_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutBack);
        param.Add("oncomplete", "removeTween");
        param.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(this.gameObject, param);
    }

    public void hideGameLogo()
    {
        // Mirrors showGameLogo: the logo grows to 2 while fading out, then deactiveObject runs on
        // completion.
        Hashtable param = iTween.Hash("name", "hideGameLogoTween", "x", 2.0f, "y", 2.0f, "time", COMMON_TWEEN_TIME, "islocal", true, "easetype", iTween.EaseType.easeInBack);
        param.Add("oncomplete", "deactiveObject");
        param.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(this.gameObject, param);
        Utils.FadeOut(this.gameObject, COMMON_TWEEN_TIME, 0, 0);
    }

    private void buttonTweenLoop()
    {
        // Stopping the same-named tween first keeps only one pulse running; pingPong then swings
        // the scale between 1 and 1.1, each way taking 0.6 seconds.
        iTween.StopByName(gameObject, "scaleCommonButtonTween");
        Hashtable param = iTween.Hash("name", "scaleCommonButtonTween", "x", 1.1f, "y", 1.1f, "time", COMMON_TWEEN_TIME, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong);
        iTween.ScaleTo(this.gameObject, param);
    }

    public void showCommonButtonWithDelay(float delayTime = 0f)
    {
        if (delayTime > 0f) {
            // Invoke looks the method up by this string, so it must match the method name below
            // exactly, spelling included.
            Invoke("showCommbonButton", delayTime);
        }
        else {
            showCommbonButton();
        }
    }

    public void showCommbonButton()
    { 
        gameObject.SetActive (true);
        // Grows from 0.1 to full size; objects tagged "Button" go on to the endless pulse, others
        // just stop their tweens.
        gameObject.transform.localScale = new Vector3 (0.1f, 0.1f);
        string endFunc = "removeTween";
        if (this.gameObject.tag == "Button") {
            endFunc = "buttonTweenLoop";
        }
        Hashtable param = iTween.Hash("name", "scaleCommonButtonTween", "x", 1.0f, "y", 1.0f, "time", COMMON_TWEEN_TIME, "islocal", true, "easetype", iTween.EaseType.easeOutBack);
        param.Add("oncomplete", endFunc);
        param.Add("oncompletetarget", gameObject);

        iTween.ScaleTo(this.gameObject, param);
    }

    public void hideCommonButtonWithDelay(float delayTime = 0f)
    {
        if (delayTime > 0f) {
            Invoke("hideCommonButton", delayTime);
        }
        else {
            hideCommonButton();
        }
    }

    public void hideCommonButton()
    {
        // An inactive object is left alone, so no shrink tween is started on it.
        if (!gameObject.activeSelf)
            return;

        if(this.gameObject.tag == "Button") {
            // Stops the looping pulse so it does not keep scaling while the shrink runs.
            iTween.StopByName(this.gameObject, "scaleCommonButtonTween");
        }
        Hashtable param = iTween.Hash("name", "hideCommonButtonTween", "x", 0f, "y", 0f, "time", COMMON_TWEEN_TIME, "islocal", true, "easetype", iTween.EaseType.easeInBack);
        param.Add("oncomplete", "deactiveObject");
        param.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(this.gameObject, param);
    }

    public void showModeButtons(Vector3[] paths)
    {
        // paths[0] is the start point, so the array must hold at least one point; the label stays
        // hidden until the move ends.
        gameObject.transform.localPosition = paths[0];
        gameObject.SetActive(true);
        Hashtable param = iTween.Hash("name", "buttonModeTween", "time", MODE_TWEEN_TIME, "islocal", true, "path", paths, "easetype", iTween.EaseType.linear);
        param.Add("oncomplete", "onShowModeButtonsComplete");
        param.Add("oncompletetarget", gameObject);

        iTween.MoveTo(this.gameObject, param);

        if(modeLabel != null) {
            modeLabel.SetActive(false);
        }
    }

    private void onShowModeButtonsComplete()
    {
        // Once the path is done, the label fades in and the button spins around z without end at
        // speed 12.
        iTween.StopByName(this.gameObject, "buttonModeTween");

        //Text fadeIn
        modeLabel.SetActive(true);
        Utils.FadeIn(modeLabel, MODE_TEXT_FADEIN_TIME, 1f, 0);

        //Button rotate add
        Hashtable rotateParam = iTween.Hash("name",  "buttonModeRotateTween", "z", 360.0f, "speed", 12.0f, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.loop);
        iTween.RotateAdd(this.gameObject, rotateParam);
    }

    public void hideModeButtons(Vector3[] paths)
    {
        // Stops the spin; the path move below waits MODE_TEXT_FADEOUT_TIME (0.3 seconds) so the
        // label fades out first.
        iTween.StopByName(this.gameObject, "buttonModeRotateTween");

        //Text fadeOut
        Utils.FadeOut(modeLabel, MODE_TEXT_FADEOUT_TIME, 0f, 0);

        Hashtable param = iTween.Hash("name", "buttonModeTween", "time", MODE_TWEEN_TIME, "islocal", true, "path", paths, "easetype", iTween.EaseType.linear, "delay", MODE_TEXT_FADEOUT_TIME);
        param.Add("oncomplete", "onHideModeButtonsComplete");
        param.Add("oncompletetarget", gameObject);

        iTween.MoveTo(this.gameObject, param);
    }

    private void onHideModeButtonsComplete()
    {
        iTween.StopByName(this.gameObject, "buttonModeTween");
        // Both label and button end inactive, ready for the next showModeButtons.
        modeLabel.SetActive(false);
        this.gameObject.SetActive(false);
    }

    public void selectMode()
    {
        iTween.StopByName(gameObject, "buttonModeRotateTween");

        var sprite = gameObject.GetComponent<UISprite>();
        // Needs a UISprite on this object; the step chain starts after a 0.3 second wait.
        sprite.depth = 1;

        Invoke("selectModeStep1", MODE_TEXT_FADEOUT_TIME);
    }

    private void selectModeStep1()
    {
        Hashtable param1 = iTween.Hash("time", 0.5f, "x", 0f, "y", 0f, "islocal", true, "easetype", iTween.EaseType.linear);
        // The same table is used for the label before oncomplete is added, so only the button's
        // move to the local origin triggers selectModeStep2.
        iTween.MoveTo(modeLabel, param1);

        param1.Add("oncomplete", "selectModeStep2");
        param1.Add("oncompletetarget", gameObject);
        iTween.MoveTo(gameObject, param1);
    }

    private void selectModeStep2()
    {
        Hashtable param1 = iTween.Hash("time", 1.0f, "x", 0f, "y", 430f, "islocal", true, "easetype", iTween.EaseType.linear);
        param1.Add("oncomplete", "selectModeStep3");
        param1.Add("oncompletetarget", gameObject);
        // The label's 1 second move to (0, 430) triggers selectModeStep3, while the button pulses
        // between 1 and 1.2 every 0.25 seconds.
        iTween.MoveTo(modeLabel, param1);

        Hashtable param2 = iTween.Hash("name", "selectButtonModeScale", "x", 1.2f, "y", 1.2f, "time", 0.25f, "islocal", true, "easetype", iTween.EaseType.linear, "looptype", iTween.LoopType.pingPong);
        iTween.ScaleTo(gameObject, param2);
    }

    private void selectModeStep3()
    {
        iTween.StopByName(gameObject, "selectButtonModeScale");

        Utils.FadeOut(this.modeLabel, MODE_TEXT_FADEOUT_TIME, 0f, 0);
        Utils.FadeOut(this.gameObject, 1f, 0f, 0);

        // Enlarges to 5 times over 1 second while fading out over the same second.
        Hashtable param2 = iTween.Hash("name", "selectButtonModeScaleMax", "x", 5f, "y", 5f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.linear);
        param2.Add("oncomplete", "selectModeStep4");
        param2.Add("oncompletetarget", gameObject);
        iTween.ScaleTo(gameObject, param2);
    }

    private void selectModeStep4()
    {
        // Final step: the enlarged button and its label are deactivated.
        iTween.StopByName(gameObject, "selectButtonModeScaleMax");
        modeLabel.SetActive(false);
        this.gameObject.SetActive(false);
    }

	#endregion private

    #region LifeCycle
    protected void Awake()
    {
        // The first instance to wake creates the shared list.
        if (mainList == null) {
            mainList = new List<HomeButtonManager>();
        }
        mainList.Add(this);
    }

    protected void OnDestroy()
    {
        mainList.Remove(this);
        // Resetting an empty list to null makes getInstance return null until another instance
        // wakes.
        if (mainList.Count == 0) {
            mainList = null;
        }
    }

    protected void Start()
    {

    }

    protected void Update()
    {
    }

    protected void OnEnable()
    {
    }

    protected void OnDisable()
    {
    }

    #endregion LifeCycle

    private static HomeButtonManager getInstance(string name)
    {
        // The list is null until the first Awake and is reset to null when the last instance is
        // destroyed.
        if (mainList == null) {
            return null;
        }
        // A linear scan; when several objects share a name, the earliest registered one is
        // returned.
        foreach (HomeButtonManager instance in mainList) {
            if (instance.gameObject.name == name) {
                return instance;
            }
        }
        return null;
    }

    // ****************************************************************************
    //private members.
    private static List<HomeButtonManager> mainList;
    private GameObject modeLabel;
    private Vector3[] buttonMovePaths;
    private static Dictionary<string , int> bo;
}

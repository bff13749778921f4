/*
 * Pools board background tiles. Each instance adds itself to a shared static list in Awake and
 * hides itself in Start, and Spawn hands out the first inactive one. Once its boardIndex is set,
 * setBackground reads gameInfo.backgroundTiles at that index and draws either a numbered block
 * sprite or a checkerboard square. resetAll, fadeAndHide and going off-screen return tiles to the
 * pool by deactivating them.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundTilesManager : MonoBehaviour
{
	public static GameInfo	gameInfo;

	protected static float	UNDO_FADE_TIME = 0.4f;

	private static List<BackgroundTilesManager>	mainList;
	protected int	blockLevel;

	public int	boardIndex=-1;

	/// <summary>
	/// Returns null when every pooled tile is active. Stopping iTween keeps a reused tile from
	/// carrying on an earlier fade.
	/// </summary>
	public static BackgroundTilesManager Spawn(){
		BackgroundTilesManager	boardTile	= getInstance();
		if( boardTile==null ){
			return null;
		}
		boardTile.gameObject.SetActive(true);
		iTween.Stop(boardTile.gameObject);
		return boardTile;
	}
	private static BackgroundTilesManager	getInstance(){
		foreach( BackgroundTilesManager	obj in mainList ){
			if( !obj.gameObject.activeSelf ){
				return obj;
			}
		}
		Debug.Log("return null");
		return null;
	}
	public static void	resetAll(){
		foreach( BackgroundTilesManager obj in mainList ){
			if( obj.gameObject.activeSelf ){
				obj.deactiveObject();
			}
		}
	}

	protected void Awake(){
		if( mainList == null ){
			mainList = new List<BackgroundTilesManager>();
		}
		mainList.Add(this);
	}

	/// <summary>
	/// The list is dropped when the last tile goes, so the next Awake starts a fresh one.
	/// </summary>
	protected void OnDestroy(){
		mainList.Remove(this);
		if( mainList.Count == 0 ){
			mainList = null;
		}
	}
	protected void OnDisable(){
	}
	protected void OnEnable(){
	}
	protected void Start () {
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	protected void Update () {
	
	}

	/// <summary>
	/// Hiding a tile that leaves the view also frees it for Spawn.
	/// </summary>
	protected void OnBecameInvisible(){
		gameObject.SetActive(false);
	}
	public void	deactiveObject(){
		gameObject.SetActive(false);
	}
	/// <summary>
	/// Invoke looks the method up by name, so renaming setBackground silently stops delayed draws.
	/// </summary>
	public void	setBackgroundWithDelay(float delayTime=0){
		if( delayTime==0 ){
			setBackground();
		}else{
			Invoke("setBackground",delayTime);
		}
	}
	public void	setBackground(){
		UISprite	baseSprite	= gameObject.GetComponent<UISprite>();
		int			blockNum	= gameInfo.backgroundTiles[boardIndex];
		if( blockNum > 0 ){
			baseSprite.color = new Color32(255,255,255,225);
			baseSprite.spriteName = "shape_block_" + blockNum;
			blockLevel = blockNum;
			baseSprite.depth = 1;
			gameObject.transform.localScale = Utils.GetScale(gameInfo.rowLength,gameInfo.colLength);
			gameObject.transform.localPosition = Utils.GetPosition(boardIndex,gameInfo.rowLength,gameInfo.colLength);
		}else{
			// After a drop from level 1 to 0, the tile fades for 0.2s, then runs again with
			// blockLevel 0 and draws its checkerboard square.
			if ( blockLevel == 1 ){
				Utils.FadeOut(gameObject,0.2f,0,0); //if previous lv=1 && level=0, fade out
				Invoke("setBackground",0.2f);
				blockLevel = 0;
				return;
			}

			baseSprite.depth = 1;
			bool blackSquare=false;
			// With colLength 4, index 4 is row 1 and even, so it is dark, while index 5 is light.
			// With an odd colLength, plain index parity already alternates across rows.
			if(gameInfo.colLength%2==0){
				if( (Mathf.CeilToInt(boardIndex/gameInfo.colLength)%2==0 && boardIndex%2==1) || 
				   (Mathf.CeilToInt(boardIndex/gameInfo.colLength)%2==1 && boardIndex%2==0) ){
					blackSquare = true;
				}
			}else{
				if(boardIndex%2==0){
					blackSquare=true;
				}
			}
			baseSprite.spriteName = "bg_white";
			if(blackSquare){
				baseSprite.color = new Color32(0,0,0,100);
			}else{
				baseSprite.color = new Color32(0,0,0,40);
			}
			gameObject.transform.localScale = Utils.GetScale(gameInfo.rowLength,gameInfo.colLength);
			gameObject.transform.localPosition = Utils.GetPosition(boardIndex, gameInfo.rowLength,gameInfo.colLength);
		}
	}
	/// <summary>
	/// The tile is deactivated only after the fade, so it rejoins the pool once it is invisible.
	/// </summary>
	public void	fadeAndHide(){
		Utils.FadeOut(gameObject,UNDO_FADE_TIME,0,0);
		Invoke("deactiveObject",UNDO_FADE_TIME);
	}
}

/*
 * Drives the start and end of a played level. Start loads the saved current level, starts the
 * board and objectives, marks the level played and fades in. BackToEditor either returns to the
 * editor or banks leftover items, completes and advances the level, saves, and fades to the map.
 */
using UnityEngine;

public class Level : MonoBehaviour {

	public GameObject btBackToEditor;

	// Use this for initialization
	void Start () {

		btBackToEditor.gameObject.SetActive(BoardEditor.Running);
		BoardSaveLoad.Load(Main.main.player.SaveData.Level, false);
		Board.board.BoardCamera.enabled = false;
		Board.board.StartBoard();
		Board.board.StartGame();
		Board.board.Objectives.Start();
		LevelObjectives.instancePlayer1.UpdateObjectives();

		Main.main.player.SaveData.LevelInfo(Main.main.player.SaveData.Level).Played = true;

		Main.main.FadeOutBlack(null);

	}

	/// <summary>
	/// Kills every DOTween tween, not only this object's, when the level object is disabled.
	/// </summary>
	public void OnDisable(){
		DG.Tweening.DOTween.KillAll();
	}

	// Update is called once per frame
	void Update () {
		// In cheat mode, N skips via the board, and D toggles the editor button and build version
		// label together.
		if (Main.main.MainConfig.CheatMode)
		{
		    if (Input.GetKeyDown("n"))
		    {
		        Board.board.Skip();
		    }
		    if (Input.GetKeyDown("d"))
		    {
		        btBackToEditor.gameObject.SetActive(!btBackToEditor.gameObject.activeSelf);
		        Main.main.MainConfig.BuildVersion.gameObject.SetActive(btBackToEditor.activeSelf);
		    }

		}
	}

    public void BackToEditor(){

		if(BoardEditor.Running){
			Application.LoadLevel("editor");
		}else{
			// Only on first completion: each item's count spills across ingredient lookups. For
			// example, 5 added to an ingredient needing 3 with 1 found caps it at 3 and carries 3
			// to the next lookup, while a null ingredient ends the loop.
			if(!Main.main.player.SaveData.LevelInfo(Main.main.player.SaveData.Level).Completed){
				foreach(BoardLevelItem item in Board.board.LevelItems.Items){
					if(item.Qtde > 0){
						int Remaining = item.Qtde;
						while(Remaining > 0){
							SpellIngredient ing = Main.main.player.SaveData.GetSpellIngredient(item.Item);
							if(ing != null){
								ing.QtdeFound += Remaining;
								if(ing.QtdeFound > ing.Qtde){
									Remaining  = ing.QtdeFound - ing.Qtde;
									ing.QtdeFound = ing.Qtde;
								}else {
									Remaining = 0;
								}
							}else {
								Remaining = 0;
							}
							if(ing != null){
								Debug.Log(ing.Name + " Qtde: " + ing.QtdeFound +  " +" + (item.Qtde - Remaining) + " Remain for another spell " + Remaining);
							}
						}
					}
				}
			}

			Main.main.player.SaveData.LevelInfo(Main.main.player.SaveData.Level).Completed = true;

			Main.main.player.SaveData.Level++;

			if(Main.main.player.SaveData.Level > Main.main.player.SaveData.UnlockedLevel){
				Main.main.player.SaveData.UnlockedLevel = Main.main.player.SaveData.Level;
			}

			Main.main.Save();

			LevelInterface.instance.CameraInterface.ScreenCamera.cullingMask = LevelInterface.instance.EvertythingMask;

			LoadingScreen.CopyCameraToRenderTexture(LevelInterface.instance.CameraInterface.ScreenCamera);
			Main.main.FadeInBlack(delegate {
				Loading.instance.PreFadeIn("map");
			}, 0.7f);
		}
    }
}

/*
 * Drives the two-player in-game interface: the level-start banner, the play and help timers, and
 * the menu, options, quit and restart actions. StartGame shows a banner with the level number.
 * When the banner image's fade finishes at 3.5 s, it sets Playing and CanShowHelp. FixedUpdate
 * advances both timers only while CanShowHelp is true and no modal dialog is open.
 */
using UnityEngine;
using I2.Loc;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine.UI;
public class LevelInterface2Players : MonoBehaviour
{
    public static LevelInterface2Players instance;
    public tk2dCamera CameraInterface;
    [Header("Config")]
    public Dialog formMenu;
    public HintArrow HintArrow;
    public TMPro.TextMeshProUGUI LevelStartText;
    public UnityEngine.UI.Image LevelStartImage;
    public DynamicSoundGroupCreator SoundGroudCreator;
    [Header("Runtime")]
    public bool Playing;
    public float TemBonusPowerUp = -1;
    public float PlayingTickCount;
	public float LastHelpTickCount;
	/// <summary>
	/// False from StartGame until the banner's fade completes; while it is false, FixedUpdate
	/// leaves both timers unchanged.
	/// </summary>
	private bool CanShowHelp;
    public RectTransform CanvasFront;
    public void Awake()
    {

        instance = this;
		// The help timer starts at 2 s rather than 0.
		LastHelpTickCount = 2f;
    }
	public void OnDisable()
    {
        // Cleared so the static reference does not keep pointing at a disabled interface.
        instance = null;
    }

    public void FixedUpdate()
    {
        if (Dialogs.Modals.Count == 0 && CanShowHelp)
        {
            PlayingTickCount += Time.fixedDeltaTime;
			LastHelpTickCount += Time.fixedDeltaTime;
        }

    }
    public void StartGame()
    {

        // The localized levelstart term is used as a format string and receives the selected Level
        // as its first argument.
        LevelStartText.text = string.Format(LocalizationManager.GetTermTranslation("levelstart"), Level2Players.instance.Level);
		CanShowHelp = false;
		LevelStartText.gameObject.SetActive (true);
		LevelStartImage.gameObject.SetActive (true);
		LevelStartImage.color = new Color (LevelStartImage.color.r,LevelStartImage.color.g,LevelStartImage.color.b,0);
		LevelStartText.transform.localScale = new Vector3 (0, 0, 1);
		LevelStartText.transform.DOScale (Vector3.one, 1).SetDelay (0.5f).SetEase(Ease.OutBack);
		LevelStartImage.transform.DOLocalRotate (new Vector3 (0, 0, 180), 2.5f).SetRelative().SetLoops (-1, LoopType.Yoyo).SetEase (Ease.Linear);
		DOTween.ToAlpha (() => LevelStartImage.color, x => LevelStartImage.color = x, 0.4f, 0.3f).SetDelay (0.5f);
		DOTween.ToAlpha (() => LevelStartImage.color, x => LevelStartImage.color = x, 0.2f, 1f).SetDelay (0.8f).SetLoops (-1, LoopType.Yoyo);
		LevelStartImage.transform.DOScale (Vector3.one * 0.9f, 0.5f).SetLoops (-1, LoopType.Yoyo);
		LevelStartText.transform.DOScale (new Vector3 (0, 0, 1), 1).SetDelay (2.5f).SetEase (Ease.InBack).OnComplete(()=> {
			LevelStartText.gameObject.SetActive (false);
		});
		// A 2.5 s delay plus a 1 s fade means that at 3.5 s the image hides and play and help
		// counting begin.
		DOTween.ToAlpha (() => LevelStartImage.color, x => LevelStartImage.color = x, 0, 1f).SetDelay (2.5f).OnComplete(()=> {
			LevelStartImage.gameObject.SetActive (false);
			Playing = true;
			CanShowHelp = true;
		});

        FixedUpdate();
    }

    public void Hide()
    {

    }
    public void Show()
    {
        FadeIn();
    }

    private void FadeIn()
    {
        Board.board.FadeIn();
    }
    public void RestartLevel()
    {
        // Set before reloading the two-player scene, so that the scene change does not remove this
        // creator's dynamic sound groups.
        SoundGroudCreator.removeGroupsOnSceneChange = false;
        Board.board.FadeOut();
        Loading.instance.LoadLevel("level2player", true);
    }

    public void Menu()
    {
        Dialogs.ShowDialog(formMenu, 0, ShowDialogEffect.Fade);
    }
    public void Options()
    {
        Dialogs.ShowDialog(Main.main.formOptions, 0, ShowDialogEffect.Fade);
    }

    public void QuitGame()
    {
        Dialogs.ShowDialog(Main.main.formQuitGame, 0, ShowDialogEffect.Fade);
    }
    public void MainMenu()
    {
        Loading.instance.LoadLevel("mainmenu", true);
    }
}

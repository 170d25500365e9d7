/*
 * Runs the two-player match screen: a start form, loading the chosen level onto a shared board,
 * sliding in each player's character panel, and the win banner for either player. Level is set
 * from outside before StartGame reads it. PodeSair stays false until a win animation's final fade
 * completes, and RestartLevel does nothing until then, so a restart cannot cut into the banner.
 * Both win animations run the same sequence on each player's own image and text.
 */
using DG.Tweening;
using UnityEngine;
using I2.Loc;
using UnityEngine.UI;
public class Level2Players : MonoBehaviour {

    public int Level = 1;
    public GameObject btBackToEditor;
    public RectTransform formStartGame;
    public SelectPlayer Player1, Player2;
    public RectTransform Player1Level, Player2Level;
    public Image Player1Won, Player2Won;
    public TMPro.TextMeshProUGUI Player1WonText, Player2WonText;
    /// <summary>
    /// Set true only in the completion callback of a win animation's last fade, and read by
    /// RestartLevel as its gate.
    /// </summary>
    public bool PodeSair;
    /// <summary>
    /// Assigned in Awake; other components reach this screen through it.
    /// </summary>
    public static Level2Players instance;
    /// <summary>
    /// The text pops in after 0.5 s and pops out at 6.5 s. The glow pulses until it fades to zero
    /// from 2.5 s; then the board fades out and leaving is allowed.
    /// </summary>
    public void Play1WonAnimation()
    {
        Player1WonText.gameObject.SetActive(true);
        Player1Won.gameObject.SetActive(true);
        Player1Won.color = new Color(Player1Won.color.r, Player1Won.color.g, Player1Won.color.b, 0);
        Player1WonText.transform.localScale = new Vector3(0, 0, 1);
        Player1WonText.transform.DOScale(Vector3.one, 1).SetDelay(0.5f).SetEase(Ease.OutBack);
        Player1Won.transform.DOLocalRotate(new Vector3(0, 0, 180), 2.5f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        DOTween.ToAlpha(()=> Player1Won.color,x=> Player1Won.color =x, 0.4f, 0.3f).SetDelay(0.5f);
        // Starts at 0.8 s, right after the 0.3 s fade to 0.4 that began at 0.5 s, and then pulses
        // between 0.4 and 0.2 until the fade below stops it.
        Tweener pulse = DOTween.ToAlpha(() => Player1Won.color, x => Player1Won.color = x, 0.2f, 1f).SetDelay(0.8f).SetLoops(-1, LoopType.Yoyo);
        Player1Won.transform.DOScale(Vector3.one * 0.9f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        Player1WonText.transform.DOScale(new Vector3(0, 0, 1), 1).SetDelay(6.5f).SetEase(Ease.InBack).OnComplete(()=> {
            Player1WonText.gameObject.SetActive(false);
        });
        DOTween.ToAlpha(() => Player1Won.color, x => Player1Won.color = x, 0, 1f)
            .SetDelay(2.5f).OnStart(() => pulse.Kill()).OnComplete(()=> {
                Board.board.FadeOut();
                PodeSair = true;
            });
    }
    /// <summary>
    /// Mirrors Play1WonAnimation on the second player's image and text with the same timings. The
    /// pulse tween is kept in a local so that the closing fade can kill it when it starts.
    /// </summary>
    public void Play2WonAnimation()
    {
        Player2WonText.gameObject.SetActive(true);
        Player2Won.gameObject.SetActive(true);
        Player2Won.color = new Color(Player2Won.color.r, Player2Won.color.g, Player2Won.color.b, 0);
        Player2WonText.transform.localScale = new Vector3(0, 0, 1);
        Player2WonText.transform.DOScale(Vector3.one, 1).SetDelay(0.5f).SetEase(Ease.OutBack);
        Player2Won.transform.DOLocalRotate(new Vector3(0, 0, 180), 2.5f).SetRelative().SetLoops(-1, LoopType.Yoyo).SetEase(Ease.Linear);
        DOTween.ToAlpha(()=> Player2Won.color, x => Player2Won.color = x, 0.4f, 0.3f).SetDelay(0.5f);
        Tweener pulse = DOTween.ToAlpha(() => Player2Won.color, x => Player2Won.color = x, 0.2f, 1f).SetDelay(0.8f).SetLoops(-1, LoopType.Yoyo);
        Player2Won.transform.DOScale(Vector3.one * 0.9f, 0.5f).SetLoops(-1, LoopType.Yoyo);
        Player2WonText.transform.DOScale(new Vector3(0, 0, 1), 1).SetDelay(6.5f).SetEase(Ease.InBack).OnComplete(() => {
            Player2WonText.gameObject.SetActive(false);
        });
        DOTween.ToAlpha(() => Player2Won.color, x => Player2Won.color = x, 0, 1f)
            .SetDelay(2.5f).OnStart(() => pulse.Kill()).OnComplete(() => {
                Board.board.FadeOut();
                PodeSair = true;
            });
    }
    /// <summary>
    /// Hides both win banners at load so they appear only when a win animation turns them on.
    /// </summary>
    public void Awake()
    {
        instance = this;
		Player1Won.gameObject.SetActive (false);
        Player2Won.gameObject.SetActive(false);
        Player1WonText.gameObject.SetActive(false);
        Player2WonText.gameObject.SetActive(false);
    }
    void Start()
    {
        // The button back to the editor is shown only while BoardEditor.Running is set.
        btBackToEditor.gameObject.SetActive(BoardEditor.Running);
        Dialogs.ShowDialog(formStartGame);
        Player1Level.gameObject.SetActive(false);
        Player2Level.gameObject.SetActive(false);
    }
    public void StartGame()
    {
        // Steps run in this order: close the form, load the selected level, place and start the
        // board, start objectives, then refresh each player's objective display and start the
        // interface's level-start banner.
        Dialogs.CloseDialog(formStartGame.GetComponent<Dialog>());
        BoardSaveLoad.Load(Level,true);
        Board.board.BoardCamera.enabled = false;
        // Two-player boards move to x = -530, y = -540. Other boards move to x = -320 and keep
        // their current y, and z is never changed.
        Board.board.transform.localPosition = new Vector3(Board.board.Info.TwoPlayer ? -530 : -320, Board.board.Info.TwoPlayer ? -540 : Board.board.transform.localPosition.y, Board.board.transform.localPosition.z);
        Board.board.StartBoard();
        Board.board.StartGame();
        Board.board.Objectives.Start();
        LevelObjectives.instancePlayer1.UpdateObjectives();
        LevelObjectives.instancePlayer2.UpdateObjectives();
        LevelInterface2Players.instance.StartGame();
        // Of the first three children, only the one at index ActiveChar - 1 is active; for
        // example, ActiveChar 2 shows child 1.
        Player1Level.transform.GetChild(0).gameObject.SetActive(Player1.ActiveChar == 1);
        Player1Level.transform.GetChild(1).gameObject.SetActive(Player1.ActiveChar == 2);
        Player1Level.transform.GetChild(2).gameObject.SetActive(Player1.ActiveChar == 3);
        Player1Level.gameObject.SetActive(true);
        // The panel is moved 300 left and then tweened 300 right over 1 s, so it slides in from
        // the side and ends where it was placed. Player 2 does the same from the right.
        Player1Level.transform.Translate(-300, 0, 0);
        Player1Level.DOLocalMoveX(300, 1).SetEase(Ease.OutBack).SetRelative();

        Player2Level.gameObject.SetActive(true);
        Player2Level.transform.Translate(300, 0, 0);
        Player2Level.DOLocalMoveX(-300, 1).SetEase(Ease.OutBack).SetRelative();
        Player2Level.transform.GetChild(0).gameObject.SetActive(Player2.ActiveChar == 1);
        Player2Level.transform.GetChild(1).gameObject.SetActive(Player2.ActiveChar == 2);
        Player2Level.transform.GetChild(2).gameObject.SetActive(Player2.ActiveChar == 3);
    }
    // Update is called once per frame
    void Update()
    {

    }
    public void RestartLevel()
    {
        // Ignored until a finished win animation sets PodeSair.
        if(PodeSair)
        LevelInterface2Players.instance.RestartLevel();
    }
}

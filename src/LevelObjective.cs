/*
 * One objective counter in the level UI, bound either to a board objective or to a collectable
 * level item. Set fills the sprite, links the model back to this counter and seeds Value with the
 * remaining amount. FixedUpdate then eases Value toward the live remaining count and swaps the
 * number for a completed mark at zero, with a sound and pulse. Hovering shows a localized name for
 * the item.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using TMPro;

public enum ObjectiveType
{
    Objetive,
    LevelItem
}

public class LevelObjective : MonoBehaviour, IPointerExitHandler, IPointerEnterHandler
{
    [Header("Config")]
    public Image ObjectiveSprite;
    public TextMeshProUGUI label;
    public GameObject Completed;
    public CanvasGroup Help;
    public TextMeshProUGUI HelpText;

    [Header("RunTime")]
    public BoardObjective Objective;
    public BoardLevelItem ObjectiveItem;
    public float Value;
    public ObjectiveType ObjectiveType;
    public int Player = 1;

    // Use this for initialization
    void Start()
    {
    }

    void FixedUpdate()
    {

        int qtde = 0;
        if (ObjectiveType == ObjectiveType.Objetive)
        {
            qtde = Objective.Qtde - Objective.QtdeCompleted;
        }
        else
        {
            qtde = ObjectiveItem.Qtde - ObjectiveItem.QtdeCompleted;
        }

        // Value steps toward the remaining count at 20 per second and is clamped so it never
        // overshoots; for example, going from 10 to 4 takes 0.3 seconds.
        if (Value > qtde)
            Value = Mathf.Clamp(Value - (Time.fixedDeltaTime * 20), qtde, Value);

        if (Value < qtde)
            Value = Mathf.Clamp(Value + (Time.fixedDeltaTime * 20), Value, qtde);

        label.SetText("{0}", (int)Value);

        if (Value < 0)
            Value = 0;

        if (Value <= 0)
        {
            label.gameObject.SetActive(false);
            // Completed is still hidden only on the first tick at zero, so the sound, pulse and
            // 5000-point score effect (objectives only) fire once each time the count reaches
            // zero.
            if (!Completed.gameObject.activeSelf)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("sfx_task_completed");
                ObjectiveSprite.transform.DOScale(Vector3.one * 1.2f, 0.5f).SetEase(Ease.OutBack).SetLoops(6, LoopType.Yoyo);

                if (ObjectiveType == ObjectiveType.Objetive)
                    ScoreEffect.Spawn(5000, transform.position, 1);
            }

            Completed.gameObject.SetActive(true);

        }
        else
        {
            label.gameObject.SetActive(true);
            Completed.gameObject.SetActive(false);
        }
    }


    public void Set(string spriteId, BoardObjective _objective)
    {

        // The gold tile objective uses a fixed coin sprite instead of spriteId.
        Sprite sprite = Board.board.getTokenSprite(_objective == Board.board.Objectives.GoldTile ? "golden_tile-coin" : spriteId);

        Objective = _objective;
        _objective.LevelObjective = this;
        ObjectiveSprite.sprite = sprite;

        Value = Objective.Qtde - Objective.QtdeCompleted;
        ObjectiveType = ObjectiveType.Objetive;
    }

    public void Set(Sprite sprite, BoardLevelItem boardLevelItem)
    {
        ObjectiveSprite.gameObject.SetActive(true);
        ObjectiveItem = boardLevelItem;

        boardLevelItem.LevelObjective = this;

        ObjectiveSprite.sprite = sprite;

        Value = ObjectiveItem.Qtde - ObjectiveItem.QtdeCompleted;
        ObjectiveType = ObjectiveType.LevelItem;
    }

    public void Glow()
    {
        // Skips the pulse while this transform is already tweening, so repeated calls don't stack
        // scales.
        if (!DOTween.IsTweening(transform))
        {
            transform.DOScale(new Vector3(1.1f, 1.1f, 1.1f), 0.3f).SetLoops(2, LoopType.Yoyo).SetEase(Ease.InOutBounce);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // The item name doubles as the localization term for the help text, which fades in over
        // 0.4 seconds.
        if (ObjectiveItem.Item != string.Empty)
        {
            Help.gameObject.SetActive(true);
            Help.alpha = 0;
            HelpText.text = I2.Loc.LocalizationManager.GetTermTranslation(ObjectiveItem.Item);
            DOTween.To(() => Help.alpha, x => Help.alpha = x, 1, 0.4f);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        // Fades out quickly and deactivates the help panel only after the fade finishes.
        DOTween.To(() => Help.alpha, x => Help.alpha = x, 0, 0.1f).OnComplete(delegate {
            Help.gameObject.SetActive(false);
        });        
    }
}

using UnityEngine;
using DG.Tweening;

public class ScoreEffect : MonoBehaviour
{
    /// <summary>
    /// A label of the score, scaled by size, that rises from the position, fades and is destroyed.
    /// </summary>
    public static void Spawn(int score, Vector3 position, float size)
    {
        TMPro.TextMeshProUGUI label = new GameObject("ScoreEffect").AddComponent<TMPro.TextMeshProUGUI>();
        label.text = score.ToString();
        label.transform.position = position;
        label.transform.localScale = Vector3.one * size;
        label.transform.DOLocalMoveY(100, 1).SetRelative();
        DOTween.ToAlpha(() => label.color, x => label.color = x, 0, 1).OnComplete(() => Destroy(label.gameObject));
    }
}

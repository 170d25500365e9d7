/*
 * Keeps the list of open modal dialogs: ShowDialog activates a dialog, adds it only once and can
 * fade it in through its CanvasGroup after a delay, while CloseDialog hides it and the dialog's
 * OnDisable then drops it from the list.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public enum ShowDialogEffect
{
    None,
    Fade
}

public class Dialog : MonoBehaviour
{
    // A dialog that is hidden or unloaded is no longer modal.
    void OnDisable()
    {
        Dialogs.Modals.Remove(this);
    }
}

public static class Dialogs
{
    public static List<Dialog> Modals = new List<Dialog>();

    public static void ShowDialog(RectTransform form)
    {
        ShowDialog(form.GetComponent<Dialog>());
    }

    public static void ShowDialog(Dialog dialog, float delay = 0, ShowDialogEffect effect = ShowDialogEffect.None)
    {
        dialog.gameObject.SetActive(true);
        if (!Modals.Contains(dialog))
            Modals.Add(dialog);
        if (effect == ShowDialogEffect.Fade)
        {
            CanvasGroup group = dialog.GetComponent<CanvasGroup>();
            // Alpha is reset first so the fade always starts invisible, even for a dialog already
            // shown.
            group.alpha = 0;
            DOTween.To(() => group.alpha, x => group.alpha = x, 1, 0.3f).SetDelay(delay);
        }
    }

    public static void CloseDialog(Dialog dialog)
    {
        dialog.gameObject.SetActive(false);
    }
}

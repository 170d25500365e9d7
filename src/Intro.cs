/*
 * Plays a timed intro cutscene and then loads the map scene. Start hides the caption, shows the
 * black cover and runs one coroutine. That coroutine fades the cover out, starts the voice-over
 * and steps through five picture panels, each fading in while DOTween scales it and moves it
 * toward the camera. Captions come from ShowText, whose return value is how long the coroutine
 * waits before the next caption, so the whole timeline is a chain of these waits. Skip stops the
 * coroutine and loads the map at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;
using DG.Tweening;
using TMPro;

public class Intro : MonoBehaviour
{
    public SpriteRenderer Black;
    public GameObject Intro01, Intro02, Intro03,Intro04,Intro05;
    public GameObject btSkip;
    public TMPro.TextMeshProUGUI labelText;
    public ParticleSystem ParticleWrite;

    private void Start()
    {
        labelText.gameObject.SetActive(false);
        Black.gameObject.SetActive(true);
        StartCoroutine (ShowIntro ());
    }
	public void OnDisable(){
		// KillAll stops every running DOTween tween, not only the ones this cutscene started.
		DOTween.KillAll ();
	}
    IEnumerator ShowIntro()
    {
		btSkip.gameObject.SetActive (false);
        yield return new WaitForEndOfFrame();
        Intro02.gameObject.SetActive(false);
        Intro03.gameObject.SetActive(false);
        Intro04.gameObject.SetActive(false);
        Intro05.gameObject.SetActive(false);
        // The skip button is pushed 500 units right, then after 4 s slides back 500 over 1 s. It
        // becomes active only when that slide starts, so it cannot be pressed during the first 4
        // s.
        btSkip.transform.Translate(500,0,0);
		btSkip.transform.DOLocalMoveX(-500, 1).SetRelative().SetDelay(4f).OnStart(()=>{
			btSkip.gameObject.SetActive (true);
		});
        // The cover stays opaque for 1 s and fades to transparent over the next 3 s, ending as the
        // 4 s wait below ends.
        DOTween.ToAlpha(()=>Black.color,x=>Black.color = x,0,3).SetDelay(1);
        yield return new WaitForSeconds(4f);
		MasterAudio.PlaySound("voice_over_full");
		Intro01.transform.DOScale (Vector3.one,17);
		Intro01.transform.DOLocalMove (new Vector3 (0, 0, -1), 17);
		// Example: intro1_1 with 9.6 and 0.7 types out over 3.2 s, and the coroutine waits 10.3 s
		// before the next caption.
		yield return new WaitForSeconds (ShowText ("intro1_1", 9.6f, 0.7f));
		yield return new WaitForSeconds (ShowText ("intro1_2", 5.5f, 1.3f));

        Intro02.gameObject.SetActive(true);
		// Alpha is zeroed first so the 0.3 s tween below fades the panel in from transparent.
		Intro02.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		DOTween.ToAlpha(()=>Intro02.GetComponent<SpriteRenderer>().color,x=>Intro02.GetComponent<SpriteRenderer>().color = x,1,0.3f);
		Intro02.transform.DOScale (Vector3.one,16);
		Intro02.transform.DOLocalMove (new Vector3 (0, 0, -1), 10);
		yield return new WaitForSeconds (ShowText ("intro2_1", 10f, 0.3f));
		yield return new WaitForSeconds (ShowText ("intro2_2", 6f, 0.3f));

        Intro03.gameObject.SetActive(true);
		Intro03.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		DOTween.ToAlpha(()=>Intro03.GetComponent<SpriteRenderer>().color,x=>Intro03.GetComponent<SpriteRenderer>().color = x,1,0.3f);

		Intro03.transform.DOScale (Vector3.one,15);
		Intro03.transform.DOLocalMove (new Vector3 (0, 0, -3), 15);
		yield return new WaitForSeconds (ShowText ("intro3_1", 8.7f, 0.7f));
		yield return new WaitForSeconds (ShowText ("intro3_2", 5f, 0.6f));

        Intro04.gameObject.SetActive(true);

		Intro04.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		DOTween.ToAlpha(()=>Intro04.GetComponent<SpriteRenderer>().color,x=>Intro04.GetComponent<SpriteRenderer>().color = x,1,0.3f);

		Intro04.transform.DOScale (Vector3.one, 30);
		Intro04.transform.DOLocalMove (new Vector3 (0, 0, -4), 30);
		yield return new WaitForSeconds (ShowText ("intro4_1", 1.5f,  0.8f));
		yield return new WaitForSeconds (ShowText ("intro4_2", 7.5f,  0.9f));
		yield return new WaitForSeconds (ShowText ("intro4_3", 6.0f, 0.6f));
		yield return new WaitForSeconds (ShowText ("intro4_4", 8.5f, 0.6f));
		yield return new WaitForSeconds (ShowText ("intro4_5", 3.4f,  0.3f));
		yield return new WaitForSeconds (ShowText ("intro4_6", 0.5f,  0.3f));
		yield return new WaitForSeconds (ShowText ("intro4_7", 0.5f, 0.6f));

        Intro05.gameObject.SetActive(true);
		Intro05.GetComponent<SpriteRenderer> ().color = new Color (1, 1, 1, 0);
		DOTween.ToAlpha(()=>Intro05.GetComponent<SpriteRenderer>().color,x=>Intro05.GetComponent<SpriteRenderer>().color = x,1,0.3f);
		Intro05.transform.DOScale (Vector3.one,9);
		Intro05.transform.DOLocalMove (new Vector3 (0, 0, -5), 9);
		yield return new WaitForSeconds (ShowText ("intro5_1", 4.5f, 0.8f));
		yield return new WaitForSeconds (ShowText ("intro5_2", 5f ,0.9f));
		// After the last caption the text fades out over 1 s, matching the 1 s wait that follows,
		// before the map loads.
		DOTween.ToAlpha(()=>labelText.color,x=>labelText.color = x,0,1);
		yield return new WaitForSeconds (1f);
        Loading.instance.LoadLevel("map", true);

    }
    /// <summary>
    /// Shows a localized caption with a typewriter effect and returns how long the caller should
    /// wait. The visible character count tweens linearly from 0 to the string length over a third
    /// of Duration. The text is therefore fully shown well before the returned Duration plus Delay
    /// runs out.
    /// </summary>
    public float ShowText(string Tag,float Duration, float Delay = 0.3f)
    {
		labelText.gameObject.SetActive (true);
        labelText.text = LocalizationManager.GetTermTranslation(Tag);
        labelText.maxVisibleCharacters = 0;
		DOTween.To(()=>labelText.maxVisibleCharacters,x=>labelText.maxVisibleCharacters = x,labelText.text.Length,Duration/3).SetEase(Ease.Linear);
		return Duration + Delay;
    }


    // Update is called once per frame
    void Update()
    {
        
    }
    public void Skip()
    {
        // Stopping the coroutine keeps it from reaching its own LoadLevel call at the end of the
        // timeline.
        StopAllCoroutines();
		Loading.instance.LoadLevel("map", true);
    }
}

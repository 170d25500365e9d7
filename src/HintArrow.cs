/*
 * Shows one on-screen hint arrow that points and bobs in one of four directions, then fades out by
 * itself. Awake publishes the instance statically. Show places and rotates the arrow and starts a
 * 10-loop yoyo tween. Update fades alpha in during the first 5 seconds and out afterwards,
 * deactivating the arrow once it is fully transparent.
 */
using UnityEngine;
using DG.Tweening;

public class HintArrow : MonoBehaviour {

	public tk2dSprite Arrow;
	public HintArrowDirection Direction;
	public float TickCount;

	public static HintArrow instance;

	void Awake(){
		instance = this;
	}

	// Update is called once per frame
	void Update () {

		// Alpha moves by deltaTime, so it reaches full in about 1 second and, after 5 seconds,
		// fades to zero in about 1 more.
		Arrow.color = TickCount < 5 ? new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a + Time.deltaTime, 0, 1)) : new Color(1, 1, 1, Mathf.Clamp(Arrow.color.a - Time.deltaTime, 0, 1));
		if(TickCount > 5 && Arrow.color.a == 0){
			gameObject.SetActive(false);
			DOTween.Kill(transform);
		}
		TickCount += Time.deltaTime;
	}

	public void Show(HintArrowDirection _dir, Vector3 _position){
        
        Direction = _dir;
		gameObject.transform.position = _position;
		gameObject.SetActive(true);
		Arrow.color = new Color(1, 1, 1, 0);
		TickCount = 0;
		// Kills any previous bobbing tween so repeated Show calls don't stack movements.
		DOTween.Kill(transform);

		switch (_dir) {
			case HintArrowDirection.Left:
				gameObject.transform.localEulerAngles = new Vector3(0,0, 180);
			transform.DOLocalMoveX(-50, 1).SetRelative().SetLoops(10, LoopType.Yoyo).SetEase(Ease.InOutSine);
				break;

			case HintArrowDirection.Right:
				gameObject.transform.localEulerAngles = new Vector3(0, 0, 0);
			transform.DOLocalMoveX(50, 1).SetRelative().SetLoops(10, LoopType.Yoyo).SetEase(Ease.InOutSine);
				break;

			case HintArrowDirection.Up:
				gameObject.transform.localEulerAngles = new Vector3(0, 0, 90);
			transform.DOLocalMoveY(50, 1).SetRelative().SetLoops(10, LoopType.Yoyo).SetEase(Ease.InOutSine);
				break;

			case HintArrowDirection.Down:
				transform.DOLocalMoveY(-50, 1).SetRelative().SetLoops(10, LoopType.Yoyo).SetEase(Ease.InOutSine);
			gameObject.transform.localEulerAngles = new Vector3(0, 0, 270);
				break;
		}
	}

	public void Hide(){
		DOTween.Kill(transform);
		gameObject.SetActive(false);
	}
}

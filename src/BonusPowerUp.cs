/*
 * Flies a bonus effect onto a token and turns that token into another type: Animate grows and
 * moves the effect, and the move tween's completion converts the token and despawns the effect.
 */
using UnityEngine;
using DG.Tweening;
using DarkTonic.MasterAudio;

public class BonusPowerUp : MonoBehaviour {

	public Token TokenToTurn;
	public TipoToken SpawnWhat;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void Animate(Token _token, TipoToken spawn){
        MasterAudio.PlaySound("bonus_powerup");
        TokenToTurn = _token;
		SpawnWhat = spawn;
		// Starts 30 units right of where it was spawned, then flies to the token.
		transform.Translate(30, 0, 0);
		transform.localScale = new Vector3(0, 0, 1);
		transform.DOScale(Vector3.one, 0.4f).SetEase(Ease.OutSine);
		transform.DOMove(TokenToTurn.transform.position, 0.5f).SetEase(Ease.InOutSine).OnComplete(delegate {
			TokenToTurn.Info.Configure(SpawnWhat);
			TokenToTurn.tokenSprite.SetSprite(TokenToTurn.Info.TokenSprite);
			TokenToTurn.Blocked = false;
			PathologicalGames.PoolManager.Pools["BoardItems"].Despawn(transform);
		});
	}
}

using UnityEngine;

//放在主角上半部分，主要用于检测主角是否撞墙
public class UpCollider : MonoBehaviour{
	/// <summary>
	/// Any contact between this collider and a "floor" object ends the game, but only in PLAYING.
	/// </summary>
	private void OnCollisionEnter(Collision collision){
		if (GameStatus.currentState != GameStatus.GameState.PLAYING) {
			return;
		}
		if (collision.gameObject.name.Contains("floor")) {
			LTDebug.LTDebug.Log("上半部分撞到地板了");
			MusicControl.GetInstance().PlayHitWall();
			GameStatus.GameOver();
		}
	}
}

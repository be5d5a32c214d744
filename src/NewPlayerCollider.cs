/*
 * Tracks what the runner's trigger is touching and turns contacts into game events while PLAYING.
 * Gold is eaten, a floor resets the jump state and snaps the runner onto it, and a wall ends the
 * game. Leaving the last contact makes the runner fall, and dropping below y −5 also ends the
 * game.
 */
using UnityEngine;
using System.Collections;

public class NewPlayerCollider : MonoBehaviour {
    /// <summary>
    /// Holds every non-gold object entered, walls included. ArrayList allows duplicates, and each
    /// exit removes only one entry.
    /// </summary>
    private ArrayList colliderList;
    private JumpControl jumpControl;
    private GameObject tempObj;
    private Vector3 cPosition;
    private string tempName;

    void Awake() {
        colliderList = new ArrayList();
        jumpControl = GetComponent<JumpControl>();
    }

    // 判断Y轴是否下坠太远
    private void Update() {
        if (GameStatus.currentState == GameStatus.GameState.PLAYING) {
            if (transform.position.y < -5f) {
                LTDebug.LTDebug.Log("游戏结束：掉下去了");
                GameStatus.GameOver();
            }
        }
    }

    //地面检测
    private void OnTriggerEnter(Collider other) {
        if (GameStatus.currentState != GameStatus.GameState.PLAYING) {
            return;
        }
        tempObj = other.gameObject;
        cPosition = other.gameObject.transform.position;
        tempName = other.gameObject.name;
        if (tempName.Contains("gold")) {
            EatGold(tempObj);
            return;
        }
        colliderList.Add(tempObj);
        if (tempName.Contains("floor")) {
            // initAllStatus sets fadeSpeed to 0 so the runner stops falling, then
            // AutoAdjustPosition puts it fixedDistance above the floor's origin.
            jumpControl.initAllStatus();
            jumpControl.AutoAdjustPosition(cPosition);
            PlayerControl.getInstance().PlayLandParticle();
        } else if (tempName.Contains("wall")) {
            LTDebug.LTDebug.Log("游戏结束：撞墙了");
            MusicControl.GetInstance().PlayHitWall();
            GameStatus.GameOver();
        }
    }

    //检测是否离开地面
    private void OnTriggerExit(Collider other) {
        if (other.gameObject.name.Contains("gold")) {
            return;
        }
        colliderList.Remove(other.gameObject);
        // The runner falls only when it touches nothing and is not jumping. Removal also happens
        // outside PLAYING, and removing an untracked object changes nothing.
        if (colliderList.Count == 0 && GameStatus.currentState == GameStatus.GameState.PLAYING && !jumpControl.getIsJump()) {
            jumpControl.setCanFall();
        }
    }

    public void initAll() {
        colliderList.Clear();
    }

    private void EatGold(GameObject goldObject) {
        PointsGenerator.getInstance().EatPoint(goldObject.transform.parent.gameObject);
    }
}

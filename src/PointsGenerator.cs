/*
 * Places gold coins as its own children using objects from ObjectLoader and handles a coin being
 * eaten. Every 0.1 s while PLAYING, it hands back a coin left more than 10 units behind the
 * player.
 */
using UnityEngine;
using System.Collections;
//负责工厂分时复用得到物体
public class PointsGenerator : MonoBehaviour {
    private static PointsGenerator mInstance;
    private Transform playerTransform;
    //创建一个用于临时添加金币的地方
    private Vector3 tempUseVector = Vector3.zero;
    public static PointsGenerator getInstance(){
        return mInstance;
    }

	private void clearExistObjects(){
		// The loop ends only once ReturnObj has moved the child out from under this transform.
		while (transform.childCount > 0) {
			GameObject temp = transform.GetChild(0).gameObject;
			ObjectLoader.getInstance().ReturnObj(temp);
		}
	}

	private void Awake(){
		mInstance = this;
		clearExistObjects();
	}

	private void Start(){
		playerTransform = PlayerControl.getInstance().transform;
		StartCoroutine(InsteadUpdate());
	}

    private IEnumerator InsteadUpdate(){
        while (true) {
            AutoDestroyPoints();
            yield return new WaitForSeconds(0.1f);
        }
	}
    //添加金币
	public void AddPoint(float x, float y){
        GameObject tempPoint = ObjectLoader.getInstance().GetGold();
        tempUseVector.x = x;
        tempUseVector.y = y;
        tempPoint.transform.position = tempUseVector;
        tempPoint.transform.parent = transform;
        tempPoint.transform.GetChild(1).localPosition = Vector3.zero;
	}
    //吃金币
    public void EatPoint(GameObject tempObj){
		// With pig2 each coin counts twice: one extra here plus the normal increment below.
		if(PlayerControl.isPig2){
			GameStatus.gold ++;
		}
        GameStatus.gold++;
        Collider tempCollider = tempObj.transform.GetChild(0).GetComponent<BoxCollider>();
        // Disabling child 0's collider keeps the coin from being eaten again during the 0.5 s
        // before it is returned.
        tempCollider.enabled = false;
		tempObj.transform.GetChild(1).GetComponent<Animator>().Play("BeEaten");
        MusicControl.GetInstance().PlayEatGold();
        ObjectLoader.getInstance().ReturnObj(tempObj, 0.5f);
    }

	public void initAll(){
		clearExistObjects();
	}
    //自动销毁屏幕以外金币
    private void AutoDestroyPoints(){
        if (GameStatus.currentState != GameStatus.GameState.PLAYING) {
            return;
        }
        if (transform.childCount == 0) {
            return;
        }
        // Only the first child is checked per tick, so at most one coin goes back every 0.1 s.
        GameObject tempObj = transform.GetChild(0).gameObject;
        //如果一个小物体比主角还要远10个单位时删除
        if (tempObj.transform.position.x < playerTransform.position.x - 10) {
            ObjectLoader.getInstance().ReturnObj(tempObj);
        }
    }
}

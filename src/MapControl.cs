/*
 * Lays the track from pooled pieces parented under this object, and takes back the pieces that
 * fall behind the view. initMap clears the track and lays the opening safe road. Then, on each
 * frame while playing, Update checks whether the right border is near nextX, the end of the laid
 * track. If so, it lays one mission, picked from fixedMission or at random, followed by a safe
 * road. Pieces whose right end has passed the left border go back to ObjectLoader. Because
 * children stay in laying order, only the leading children need checking.
 */
using UnityEngine;
//负责铺设与回收地图：开局一段安全路，之后关卡与安全路交替
public class MapControl : MonoBehaviour {
    private static MapControl mInstance;
    //-1随机关卡，设置面板可指定关卡编号(1~4)
    public static int fixedMission = -1;
    private const int MISSION_COUNT = 4;
    private const int START_X = -5;//安全路起点，主角从(0,1,0)出发
    private const float LAY_MARGIN = 6f;//右边界前方提前铺设的距离
    private const int STEP_LENGTH = 5;//台阶长度
    private const float MOVE_START_Y = -3f;//移动台阶的起始高度
    //下一块要铺的x
    private int nextX;
    private Vector3 tempUseVector = Vector3.zero;

    public static MapControl getInstance(){
        return mInstance;
    }

    private void Awake(){
        mInstance = this;
    }

    //收回全部物体并铺开局安全路
    public void initMap(){
        // ReturnPiece always detaches the piece from this transform, so childCount drops on every
        // pass and the loop ends.
        while (transform.childCount > 0) {
            ReturnPiece(transform.GetChild(0));
        }
        nextX = START_X;
        LayRoad(MyConfiguration.FIRST_SAFE_ROAD);
    }

    private void Update(){
        if (GameStatus.currentState != GameStatus.GameState.PLAYING) {
            return;
        }
        //右边界接近末端时，铺一个关卡和一段安全路
        if (RightBorder.GetInstance().transform.position.x + LAY_MARGIN > nextX - 0.5f) {
            int mission = fixedMission;
            // Out-of-range values such as −1 or 5 fall back to a random mission. The int
            // Random.Range excludes its upper bound, so this gives 1 to 4.
            if (mission <= 0 || mission > MISSION_COUNT) {
                mission = Random.Range(1, MISSION_COUNT + 1);
            }
            LayMission(mission);
            // The +1 makes MAX_SAFE_LENGTH itself a possible road length.
            LayRoad(Random.Range(MyConfiguration.MIN_SAFE_LENGTH, MyConfiguration.MAX_SAFE_LENGTH + 1));
        }
        //回收左边界以外的物体(按铺设顺序排列)
        float leftX = LeftBorder.GetInstance().transform.position.x - 1;
        // Stops at the first child still in view. Gap coins are not added here, so they are not
        // checked.
        while (transform.childCount > 0 && RightEndOf(transform.GetChild(0)) < leftX) {
            ReturnPiece(transform.GetChild(0));
        }
    }

    private void LayMission(int mission){
        switch (mission) {
            case 1:
                LayGap();
                break;
            case 2:
                LayStep();
                break;
            case 3:
                LayWall();
                break;
            case 4:
                LayMovingStep();
                break;
        }
    }

    private void LayRoad(int count){
        for (int i = 0; i < count; i++) {
            PutPiece(ObjectLoader.getInstance().GetFloor(), nextX, 0, transform);
            nextX++;
        }
    }

    //关卡1：4~5格的坑(3格在低帧率下会被吸上对岸)，金币沿跳跃弧线排在上方
    private void LayGap(){
        // Gives 4 or 5, since the upper bound is excluded.
        int gap = Random.Range(4, 6);
        // With nextX 20 and gap 5, mid is 22 and dx runs −2 to 2. That places coins at y 2.64,
        // 3.51, 3.8, 3.51 and 2.64. No floor is laid in a gap.
        float mid = nextX + (gap - 1) * 0.5f;
        for (int i = 0; i < gap; i++) {
            float dx = nextX + i - mid;
            //弧顶约1+2.86，每偏1格降约0.29
            PointsGenerator.getInstance().AddPoint(nextX + i, 3.8f - 0.29f * dx * dx);
        }
        nextX += gap;
    }

    //关卡2：高一格的台阶，撞侧面即死，走到头落回路面
    private void LayStep(){
        for (int i = 0; i < STEP_LENGTH; i++) {
            PutPiece(ObjectLoader.getInstance().GetFloor(), nextX, 0, transform);
            // A second floor one unit higher makes the raised step.
            PutPiece(ObjectLoader.getInstance().GetFloor(), nextX, 1, transform);
            nextX++;
        }
    }

    //关卡3：路上一堵墙，碰到即死
    private void LayWall(){
        LayRoad(1);
        // The wall stands on the second of three road cells.
        PutPiece(ObjectLoader.getInstance().GetWall(), nextX, 1, transform);
        LayRoad(2);
    }

    //关卡4：坑里的台阶，主角靠近时升到y 1，需跳上去
    private void LayMovingStep(){
        // A plain new object, not a pooled one. ReturnPiece destroys it instead of pooling it.
        GameObject root = new GameObject("move");
        PutPiece(root, nextX, MOVE_START_Y, transform);
        for (int i = 0; i < STEP_LENGTH; i++) {
            PutPiece(ObjectLoader.getInstance().GetFloor(), nextX + i, MOVE_START_Y, root.transform);
        }
        //先有子物体再加组件：Awake取第一个子物体的碰撞器
        tempUseVector.x = nextX;
        tempUseVector.y = 1;
        // The target is (nextX, 1), the road height that its floors rise to.
        root.AddComponent<AutoMoveControl>().Init(tempUseVector, PlayerControl.getInstance().transform, 8f, 0.3f, true);
        nextX += STEP_LENGTH;
    }

    private void PutPiece(GameObject piece, float x, float y, Transform parent){
        tempUseVector.x = x;
        tempUseVector.y = y;
        // The world position is set before reparenting. Setting Transform.parent keeps that world
        // position.
        piece.transform.position = tempUseVector;
        piece.transform.parent = parent;
    }

    //物体(含子物体)最右端的x
    private float RightEndOf(Transform piece){
        // Compares object origins only. A moving root at nextX is kept until its child at nextX +
        // 4 has passed.
        float x = piece.position.x;
        for (int i = 0; i < piece.childCount; i++) {
            if (piece.GetChild(i).position.x > x) {
                x = piece.GetChild(i).position.x;
            }
        }
        return x;
    }

    private void ReturnPiece(Transform piece){
        AutoMoveControl mover = piece.GetComponent<AutoMoveControl>();
        if (mover == null) {
            ObjectLoader.getInstance().ReturnObj(piece.gameObject);
            return;
        }
        //移动台阶：停止移动，地板还回池中，空的根物体销毁
        mover.StopMove();
        // Each ReturnObj moves a floor under the loader, which empties the root.
        while (piece.childCount > 0) {
            ObjectLoader.getInstance().ReturnObj(piece.GetChild(0).gameObject);
        }
        // Destroy takes effect only at the end of the frame, so detaching first lets the calling
        // loop see childCount drop at once.
        piece.parent = null;
        Destroy(piece.gameObject);
    }
}

/*
 * Pools floor, wall and gold objects in stacks keyed by object name. A Get call pops a pooled
 * object or copies the inactive template, then names and activates it. ReturnObj hides the object,
 * parents it under the loader and pushes it onto the stack for its name. A delayed return runs
 * through a coroutine, and an immediate return of the same object in the meantime cancels it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//对象池：地板、墙、金币的创建、复用与回收
public class ObjectLoader : MonoBehaviour {
    private static ObjectLoader mInstance;
    //场景指定的模板(未激活)
    public GameObject floorPrefab;
    public GameObject wallPrefab;
    public GameObject goldPrefab;
    //按名字分池
    private Dictionary<string, Stack<GameObject>> pools = new Dictionary<string, Stack<GameObject>>();
    //等待延时回收的物体，立即回收时取消
    private HashSet<GameObject> delayedObjects = new HashSet<GameObject>();

    public static ObjectLoader getInstance(){
        return mInstance;
    }

    private void Awake(){
        mInstance = this;
    }

    public GameObject GetFloor(){
        GameObject tempObj = GetObj(floorPrefab, "floor");
        //移动块会关掉第一块地板的碰撞器，复用时重新打开
        tempObj.GetComponent<BoxCollider>().enabled = true;
        return tempObj;
    }

    public GameObject GetWall(){
        return GetObj(wallPrefab, "wall");
    }

    public GameObject GetGold(){
        GameObject tempObj = GetObj(goldPrefab, "gold");
        //吃金币时关掉了碰撞器，复用时重新打开
        tempObj.transform.GetChild(0).GetComponent<BoxCollider>().enabled = true;
        return tempObj;
    }

    //先复用池中的，没有再创建
    private GameObject GetObj(GameObject prefab, string objName){
        Stack<GameObject> pool = GetPool(objName);
        GameObject tempObj = pool.Count > 0 ? pool.Pop() : Instantiate(prefab);
        // Instantiate gives copies a "(Clone)" name, so the pool name is set back here. ReturnObj
        // picks the stack by this name.
        tempObj.name = objName;
        tempObj.SetActive(true);
        return tempObj;
    }

    private Stack<GameObject> GetPool(string objName){
        Stack<GameObject> pool;
        if (!pools.TryGetValue(objName, out pool)) {
            pool = new Stack<GameObject>();
            pools.Add(objName, pool);
        }
        return pool;
    }

    //回收：隐藏并挂到本物体下(从原父物体上取下)
    public void ReturnObj(GameObject obj){
        // Removing the object cancels any delayed return still waiting for it.
        delayedObjects.Remove(obj);
        obj.SetActive(false);
        obj.transform.parent = transform;
        GetPool(obj.name).Push(obj);
    }

    //延时回收
    public void ReturnObj(GameObject obj, float delay){
        delayedObjects.Add(obj);
        StartCoroutine(ReturnLater(obj, delay));
    }

    private IEnumerator ReturnLater(GameObject obj, float delay){
        yield return new WaitForSeconds(delay);
        //期间已被立即回收(可能已复用)则跳过
        if (delayedObjects.Contains(obj)) {
            ReturnObj(obj);
        }
    }
}

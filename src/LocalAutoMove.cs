using UnityEngine;

public class LocalAutoMove : MonoBehaviour {

    Vector3 oldPosition;
    public float initOffset;

    public float speed = 10f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void LateUpdate () {

        oldPosition = transform.position;
        oldPosition.x += speed * Time.deltaTime;
        if(IsOutScreen())
        {
            ResetToRight();
        }
        transform.position = oldPosition;
	}

    void ResetToRight()
    {
        oldPosition.x += initOffset;
    }

    bool IsOutScreen()
    {
        if(Camera.main.WorldToViewportPoint(transform.position).x < -0.2f)
        {
            return true;
        }
        return false;
    }
}

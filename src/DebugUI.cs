/*
 * Counts frames and, once more than updateInterval seconds of real time have passed, turns the
 * count into an average FPS that is written to the label every frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugUI : MonoBehaviour {
	public Text tFps;
	public float updateInterval = 0.5F;
	private float lastInterval;
	private int frames;
	private float fps;
	
	
	// Use this for initialization
	void Start () {
		lastInterval = Time.realtimeSinceStartup;
		frames = 0;
	}
	
	// Update is called once per frame
	void Update () {
		++frames;
		float timeNow = Time.realtimeSinceStartup;
		if (timeNow > lastInterval + updateInterval)
		{
			// For example, 31 frames over 0.52 s gives about 59.6 FPS.
			fps = frames / (timeNow - lastInterval);
			frames = 0;
			lastInterval = timeNow;
		}

		tFps.text = "FPS:" + fps.ToString("f2");
	}
}

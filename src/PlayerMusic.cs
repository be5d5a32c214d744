/*
 * Per-model set of clips; ReplaceModel passes the active model's copy to MusicControl.
 */
using UnityEngine;

//放在模型上的声音配置
public class PlayerMusic : MonoBehaviour {

	public AudioClip backgroundSound;
    public AudioClip jumpSound;
    public AudioClip deadSound;
    public AudioClip eatGoldSound;
    public AudioClip hitWallSound;
    public AudioClip landSound;
}

/*
 * Keeps one instance reachable through GetInstance and plays through three AudioSources made in
 * Awake. One source loops the background music, one plays overlapping one-shot effects, and one
 * plays a new-character sound that can be stopped. The runner's sounds read the PlayerMusic given
 * to InitPlayerMusic, so that call must come before PlayJump, PlayDead and the others.
 */
using UnityEngine;

/// <summary>
/// Plays the interface sounds from its own clips and the runner's sounds from the current skin's
/// PlayerMusic; background music loops.
/// </summary>
public class MusicControl : MonoBehaviour
{
    private static MusicControl mInstance;

    public AudioClip tapSound;
    public AudioClip lotterySound;
    public AudioClip newCharactorSound;
    public AudioClip getGoldSound;
    public AudioClip newRecordSound;
    public AudioClip backgroundSound;

    private AudioSource backgroundSource;
    private AudioSource effectSource;
    private AudioSource charactorSource;
    private PlayerMusic playerMusic;

    public static MusicControl GetInstance()
    {
        return mInstance;
    }

    void Awake()
    {
        mInstance = this;
        // The sources exist only after Awake, so no play method can run earlier.
        backgroundSource = gameObject.AddComponent<AudioSource>();
        backgroundSource.loop = true;
        effectSource = gameObject.AddComponent<AudioSource>();
        charactorSource = gameObject.AddComponent<AudioSource>();
    }

    //绑定当前皮肤的声音
    public void InitPlayerMusic(PlayerMusic music)
    {
        playerMusic = music;
    }

    public void PlayTap()
    {
        effectSource.PlayOneShot(tapSound);
    }

    public void PlayLottery()
    {
        effectSource.PlayOneShot(lotterySound);
    }

    public void PlayNewCharactor()
    {
        // This sound is set as the clip and played, rather than played as a one-shot, so
        // StopNewCharactor can cut it off. A new call restarts it.
        charactorSource.clip = newCharactorSound;
        charactorSource.Play();
    }

    public void StopNewCharactor()
    {
        charactorSource.Stop();
    }

    public void PlayGetGold()
    {
        effectSource.PlayOneShot(getGoldSound);
    }

    public void PlayNewRecord()
    {
        effectSource.PlayOneShot(newRecordSound);
    }

    public void PlayBakcground()
    {
        PlayLoop(backgroundSound);
    }

    public void PlayPlayerBackground()
    {
        PlayLoop(playerMusic.backgroundSound);
    }

    public void PlayJump()
    {
        effectSource.PlayOneShot(playerMusic.jumpSound);
    }

    public void PlayDead()
    {
        effectSource.PlayOneShot(playerMusic.deadSound);
    }

    public void PlayEatGold()
    {
        effectSource.PlayOneShot(playerMusic.eatGoldSound);
    }

    public void PlayHitWall()
    {
        effectSource.PlayOneShot(playerMusic.hitWallSound);
    }

    private void PlayLoop(AudioClip clip)
    {
        // Replacing the clip and calling Play restarts the loop from its beginning, even when the
        // clip is the same.
        backgroundSource.clip = clip;
        backgroundSource.Play();
    }
}

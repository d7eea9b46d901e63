/*
 * Singleton that plays the game's sound effects through one AudioSource. Each method uses
 * PlayOneShot, so effects overlap instead of replacing the source's clip; Instance is set in
 * Awake, so it is unset before that runs.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    public static MusicManager Instance;
    public AudioSource mAudioSource;
    public AudioClip mHitWallAudioClip;
    public AudioClip mBreadRecordClip;
    public AudioClip mLifeAddClip;
    public AudioClip mLifeReduceClip;
    public AudioClip mShootClip;
    public AudioClip mStartClip;

    void Awake()
    {
        Instance = this;
    }
    public void PlayHitObstacle()
    {
        this.mAudioSource.PlayOneShot(this.mHitWallAudioClip);
    }
    public void PlayGameStart()
    {
        this.mAudioSource.PlayOneShot(this.mStartClip);
    }
    public void PlayLifeAdd()
    {
        this.mAudioSource.PlayOneShot(this.mLifeAddClip);
    }
    public void PlayLifeMinus()
    {
        this.mAudioSource.PlayOneShot(this.mLifeReduceClip);
    }
    public void PlayShoot()
    {
        this.mAudioSource.PlayOneShot(mShootClip);
    }
}

/*
 * Plays one of three clips through the AudioSource on this object, setting the clip before each
 * Play; Start must run first, since it fetches that source for play and stopMusic.
 */
using UnityEngine;

public class AudioPlayerManager : MonoBehaviour
{
    public AudioClip epicPercussion;
    public AudioClip bossMusic;
    public AudioClip winMusic;

    AudioSource audioSource;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void playEpicPercussion(){
        play(epicPercussion);
    }

    public void playBossMusic(){
        play(bossMusic);
    }

    public void playWinMusic(){
        play(winMusic);
    }

    public void stopMusic(){
        audioSource.Stop();
    }

    void play(AudioClip clip){
        audioSource.clip = clip;
        audioSource.Play();
    }
}

/*
 * Plays looping music on the first AudioSource of this object and short effects on the second.
 * Start fetches both sources and begins the intro music, so the Play methods need Start to have
 * run first. Each effect call replaces the clip on the effect source.
 */
using UnityEngine;

public class AudioScript : MonoBehaviour {
    public AudioClip IntroMusicClip;
    public AudioClip BGMusicClip;
    public AudioClip CoinClip;
    public AudioClip BoxClip;
    private AudioSource bgAudioSource;
    private AudioSource fxAudioSource;

    public void PlayIntroMusic() {
        bgAudioSource.clip = IntroMusicClip;
        bgAudioSource.loop = true;
        bgAudioSource.Play();
        bgAudioSource.volume = 0.25f;
    }

    public void PlayCoinSound() {
        fxAudioSource.clip = CoinClip;
        fxAudioSource.Play();
    }

    public void PlayBoxSound() {
        fxAudioSource.clip = BoxClip;
        fxAudioSource.Play();
    }

    public void PlayBGMusic() {
        bgAudioSource.clip = BGMusicClip;
        bgAudioSource.loop = true;
        bgAudioSource.Play();
        bgAudioSource.volume = 1f;
    }

    public bool MuteBGMusic {
        // Mutes or unmutes both sources, effects included.
        set { fxAudioSource.mute = bgAudioSource.mute = value; }
    }

    void Start() {
        // Needs at least two AudioSource components on the object, in this order.
        bgAudioSource = GetComponents<AudioSource>()[0];
        fxAudioSource = GetComponents<AudioSource>()[1];

        PlayIntroMusic();
    }


}

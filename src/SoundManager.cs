using UnityEngine;

public class SoundManager : MonoBehaviour {
    // Starts or stops the background music.
    public void PlayBGSound(bool play) {
        AudioSource music = GetComponent<AudioSource>();
        if (play) music.Play();
        else music.Stop();
    }
}

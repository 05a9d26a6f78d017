/*
 * Copies AudioManager's mute setting onto this AudioSource when it wakes.
 */
using UnityEngine;

public class MusicUnit : MonoBehaviour {
    
    void Awake()
    {
        GetComponent<AudioSource>().mute = AudioManager.mute;
    }
 
}

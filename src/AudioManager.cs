/*
 * Mute reads musicToggleOn and applies it to both the music AudioSource and the static mute flag;
 * a toggle that is off means muted.
 */
using UnityEngine;
using UnityEngine.UI;

public class AudioManager : MonoBehaviour {

    public ToggleGroup musicToggleGroup;
    public Toggle musicToggleOn;

    public AudioSource music;

    /// <summary>
    /// Static, so it can be read without a reference.
    /// </summary>
    public static bool mute=false;

        public void Mute()
        {
            if (musicToggleOn.isOn)
            {
                mute = false;
                music.mute = false;
                print("Music ON");
            }
            else
            {
                mute = true;
                music.mute = true;
                print("Music OFF");
            }
        }
}

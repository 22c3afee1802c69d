/*
 * Holds the game's audio sources and plays them on request; GameManager's static sound helpers
 * forward here, and the fire sounds take a volume set before each play.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundManager : MonoBehaviour {

    public AudioSource Fire;
    public AudioSource Click;
    public AudioSource Spray;
    public AudioSource AK47;

    public void FireSound(float volume)
    {
        Fire.volume = volume;
        Fire.Play();
    }
    public void AKSound(float volume)
    {
        AK47.volume = volume;
        AK47.Play();
    }
    public void ClickSound()
    {
        Click.Play();
    }

    public void SpraySound()
    {
        // Works as a toggle: starts the spray if silent, stops it if playing.
        if (!Spray.isPlaying)
        {
            Spray.Play();
        }
        else if(Spray.isPlaying){
            Spray.Stop();
        }
    }
}

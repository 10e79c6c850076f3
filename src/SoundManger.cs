/*
 * Plays the tap, correct and wrong clips as one-shots through Source; the static soundManger is
 * set only when Start runs, so it is null before then.
 */
using UnityEngine;

public class SoundManger : MonoBehaviour 
{
	public static SoundManger soundManger;
	public AudioSource Source;
	public AudioClip TapSound;
	public AudioClip CorrectSound;
	public AudioClip WrongSound;

	void Start () 
	{
		soundManger = this;
	}

	public void ButtonTapSound ()
	{
		Source.PlayOneShot (TapSound);
	}

	public void PlayCorrectSound ()
	{
		Source.PlayOneShot (CorrectSound);
	}

	public void PlayWrongSound ()
	{
		Source.PlayOneShot (WrongSound);
	}
}

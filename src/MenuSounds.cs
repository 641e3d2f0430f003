using UnityEngine;

/// <summary>
/// Receives the menus' sound messages and plays each clip once on this object's AudioSource.
/// </summary>
public class MenuSounds : MonoBehaviour
{
	public AudioClip ClickSound;
	public AudioClip BuySound;
	public AudioClip NegativeSound;
	public AudioClip PlayGameSound;

	void Click()
	{
		GetComponent<AudioSource>().PlayOneShot(ClickSound);
	}

	void Buy()
	{
		GetComponent<AudioSource>().PlayOneShot(BuySound);
	}

	void Negative()
	{
		GetComponent<AudioSource>().PlayOneShot(NegativeSound);
	}

	void PlayGame()
	{
		GetComponent<AudioSource>().PlayOneShot(PlayGameSound);
	}
}

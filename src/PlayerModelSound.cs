/*
 * Plays a death sound as soon as it wakes: the assigned clip if set, or else a shared sound loaded
 * by path.
 */
using UnityEngine;

public class PlayerModelSound : MonoBehaviour
{
	private const string common_death_clip = "Audio/soundEffect/common_death";
	public AudioClip deathClip;

	private void Awake()
	{
		this.PlayDieClip();
	}

	public void PlayDieClip()
	{
		if (this.deathClip == null)
		{
			AudioManager.GetInstance().PlaySoundEffect("Audio/soundEffect/common_death");
		}
		else
		{
			AudioManager.GetInstance().PlaySound(this.deathClip);
		}
	}
}

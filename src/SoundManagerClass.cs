using UnityEngine;

/*
 * Holds all the functions that a soundmanager would (almost) like to have. 
 */ 
public abstract class SoundManagerClass : MonoBehaviour
{
	//Constructor
	protected SoundManagerClass(){}
	
		//ChangePitch methods
		protected void ChangePitch(float pitch, AudioSource audioSource){
			audioSource.pitch  =  pitch;
		}
		
		protected void ChangePitch(float pitch)
		{
			audio.pitch  =  pitch;
		}
		
		//ResetPitch methods
		protected void ResetPitch(AudioSource audioSource)
		{
			audioSource.pitch  =  1f;
		}
		
		protected void ResetPitch()
		{
			audio.pitch  =  1f;
		}
		
		// PlayRandomSound methods
		//Plays a random sound from an array of AudioClip
		protected void PlayRandomSound(AudioClip[] audioClip, AudioSource audioSource, float pitch)
		{
            
			//Changes pitch
			ChangePitch(pitch, audioSource);
			
			if(!testParameter(audioClip))
			{
				Debug.Log("Audioclip array passed to playrandomsound did not have anything in the array");
				return;
			}
			
			if (audioClip.Length > 0)
			{
				// The "Sound" variants skip when the source is busy; the "Multi" variants use
				// PlayOneShot and can overlap on one source.
				if(audioSource.isPlaying)
				{
					return;
				}
				
				audioSource.clip = audioClip[Random.Range(0, audioClip.Length)];
				audioSource.Play();
			}
               
		}
		
		
		protected void PlayRandomSound(AudioClip[] audioClip)
		{
			ResetPitch(audio);
			
			if(!testParameter(audioClip)){
				Debug.Log("Audioclip array passed to playrandomsound did not have anything in the array");
				return;	
			}
			
			// Plays a random sound from array audioSound
			if (audioClip.Length > 0)
			{
				if(audio.isPlaying)
				{
					return;
				}
				
				audio.clip = audioClip[Random.Range(0, audioClip.Length)];
				audio.Play();
			}
		}
		
		
		protected void PlayRandomSound(AudioClip[] audioClip, int min, int max)
		{
			ResetPitch(audio);

			if(!testParameters(audioClip, ref min, ref max))return;
			

			// Plays a random sound from array audioSound
			if(audio.isPlaying)
			{
				return;
			}
			
			// The upper bound of int Random.Range is exclusive, so the +1 makes max reachable;
			// with three clips and min 0, max 2, any of 0 to 2 can be chosen.
			audio.clip = audioClip[Random.Range(min, max + 1)];
			audio.Play();
		}
		
		
		protected void PlayRandomSound(AudioClip[] audioClip, AudioSource audioSource)
		{
			
			ResetPitch(audioSource);
			
			if(!testParameters(audioClip, audioSource))return;
			
			if(audioSource.isPlaying)
			{
				return;
			}
			
			audioSource.clip = audioClip[Random.Range(0, audioClip.Length)];
			audioSource.Play();
		}
		//End RandomPlay
		
		//PlayMultiRandomSound - for multiple sounds at once
		protected void PlayMultiRandomSound(AudioClip[] audioClip)
		{
			ResetPitch(audio);

			if(!testParameters(audioClip,audio)) return;
			

			// PlayOneShot neither replaces the source clip nor checks isPlaying, so rapid calls
			// stack.
			audio.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)]);
		}
		
		
		protected void PlayMultiRandomSound(AudioClip[] audioClip, AudioSource audioSource)
		{
			
			ResetPitch(audioSource);
			
			if(!testParameters(audioClip,audioSource)) return;

			audioSource.PlayOneShot(audioClip[Random.Range(0, audioClip.Length)]);		
		}
		
		
		//Play random sound at AudioSource with option to mute.
		protected void PlayRandomSound(AudioClip[] audioClip, AudioSource audioSource, bool silenced)
		{
			
			ResetPitch(audioSource);
			
			
			if(!testParameters(audioClip, audioSource))return;
			
			if(audioSource.isPlaying)
			{
				return;
			}
			
			audioSource.clip = audioClip[Random.Range(0, audioClip.Length)];
            // Silenced clips start at volume zero so a fade can bring them up; the volume stays at
            // zero until something else raises it.
            if(silenced)
                audioSource.volume = 0f;

            audioSource.Play();
		}
		
		//play random on this audio source with parameters
		protected void PlayRandomSound(AudioClip[] audioClip, AudioSource audioSource, int min, int max)
		{
			
			ResetPitch(audioSource);
			
			if(!testParameters(audioClip, audioSource, ref min, ref max))return;

			if(audioSource.isPlaying)
			{
				return;
			}
			
			audioSource.clip = audioClip[Random.Range(min, max + 1)];
			audioSource.Play();
		}
		//End PlayRandomSound
		
		
		
		
        //Plays a sound on this AudioSource
		protected void PlaySound(AudioClip clip){
			// A missing clip is only logged; playback continues with that clip, so this does not
			// return early.
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			//Resets pitch
			ResetPitch(audio);
			
			audio.clip = clip;
			audio.Play();
			
		}
	
	
		
		// <summary>
        // Play sound on empty audiosource
        // </summary>
        // <param name="clip">
        // A <see cref="AudioClip"/>
        // </param>
        // <param name="audioSource">
        // A <see cref="AudioSource"/>
        // </param>
		protected void PlaySound(AudioClip clip, AudioSource audioSource)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ResetPitch(audioSource);
			
			audioSource.clip = clip;
			audioSource.Play();
			
		}
		
		protected void PlaySound(AudioClip clip, AudioSource audioSource, float pitch)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ChangePitch(pitch, audioSource);
			
			
			audioSource.clip = clip;
			audioSource.Play();
			
		}
		
		protected void PlaySound(AudioClip clip, AudioSource audioSource, bool silenced)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ResetPitch(audioSource);
			
			audioSource.clip = clip;
			
			if(silenced)
			{
                audioSource.volume = 0f;
				
			}
			
			audioSource.Play();
			
		}
		
		
		protected void PlayMultiSound(AudioClip clip)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			//Resets pitch
			ResetPitch(audio);
			
			
			audio.PlayOneShot(clip);
			
		}
		
	
		
		//Plays a single sound from AudioClip val at "this" AudioSource
		protected void PlayMultiSound(AudioClip clip, AudioSource audioSource)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ResetPitch(audioSource);
			
			
			audioSource.PlayOneShot(clip);
			
		}
		
		protected void PlayMultiSound(AudioClip clip, AudioSource audioSource, float pitch)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ChangePitch(pitch, audioSource);
			
			audioSource.PlayOneShot(clip);
			
		}
		
		protected void PlayMultiSound(AudioClip clip, AudioSource audioSource, bool silenced)
		{
			if(!clip)
			{
				Debug.LogError("Clip contains no sound!");
			}
			
			ResetPitch(audioSource);
			
			if(silenced)
			{
                audioSource.volume = 0f;
			}
			
			audioSource.PlayOneShot(clip);
			
		}
		
		
		//Help methods for RandomSounds
		//Private methods to check if values and arrays is fine to use
	bool testParameters(AudioClip[] audioClip, ref int min, ref int max)
	{
		//test if array and AudioSource is ok
		if(!testParameter(audioClip)) return false;
		
		//test if min/max has correct values
		if(min < 0)
		{
			min = 0;
                Debug.LogWarning("SoundManagerClass: Notice that the min value is below zero, therefore it was set to zero!");
		}
		// Clamps min and max to the last index, so Random.Range picks no index past the array end.
		if(min > audioClip.Length-1)
			min = audioClip.Length-1;
		if(max > audioClip.Length-1)
		{
			max = audioClip.Length-1;
                Debug.LogWarning("SoundManagerClass: Notice that the max value is above size of array, therefore it was set to size of array!");
		}
		
		
		
		return true;
	}

	bool testParameters(AudioClip[] audioClip, AudioSource audioSource)
	{
		//test if array and AudioSource is ok
		if(!testParameter(audioClip)) return false;
		if(!testParameter(audioSource)) return false;
		
		return true;
	}

	bool testParameters(AudioClip[] audioClip, AudioSource audioSource, ref int min, ref int max)
	{
		//test if array and AudioSource is ok
		if(!testParameter(audioClip)) return false;
		if(!testParameter(audioSource)) return false;
		
		//test if min/max has correct values
		if(min < 0)
		{
			min = 0;
                Debug.LogWarning("SoundManagerClass: Notice that the min value is below zero, therefore it was set to zero!");
		}
		if(min > audioClip.Length-1)
			min = audioClip.Length-1;
		if(max > audioClip.Length-1)
		{
			max = audioClip.Length-1;
                Debug.LogWarning("SoundManagerClass: Notice that the max value is above size of array, therefore it was set to size of array!");
		}
		
		
		return true;
	}
	
	
	
	bool testParameter(AudioClip[] audioClip)
	{
		
		if(audioClip == null)
		{
                Debug.LogError("SoundManagerClass: Tried to play a sound from non existing sound-array. It is Null!");
			return false;
		}
		if(audioClip.Length < 1)
		{
                Debug.LogError("SoundManagerClass: Tried to play a sound from empty sound-array.. Length was: " + audioClip.Length);
			return false;
		}
		return true;
	}
	
	bool testParameter(AudioSource audioSource)
	{
		if(audioSource == null)
		{
                Debug.LogError("SoundManagerClass: Tried to play a sound on non existing audiosource. It is Null!");
			return false;
		}
		return true;
	}
	
	
}

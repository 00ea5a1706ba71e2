/*
 * Plays game audio from one object: a looping music source, a separate source for the eat sound,
 * and a pool of sources for other sound effects that grows as needed. Each entry point checks a
 * switch on GameData first. The sound switch gates effects, the shake switch gates vibration, and
 * the music switch sets the music volume through UpdateVolume. Muted music is kept as a volume of
 * exactly 0, which PlayMusic and MusicVolumeLow test so that neither of them unmutes it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoSingleton<AudioManager>
{
	//背景音楽のオーディオソース
	private AudioSource musicAudioSource;
    /// <summary>
    /// Kept apart from the pool because PlayEatSound changes its pitch; pooled sources are never
    /// given a pitch, so they keep their default.
    /// </summary>
    private AudioSource eatAudioSource;

	//サウンドのオーディオソース
	private List<AudioSource> audioSourceList = new List<AudioSource>();

	//バイブレーションのレベル設定
	public enum Vibrate_Level
	{
		Vibrate_Light,
		Vibrate_Medium,
		Vibrate_Strong
	}

	void Awake()
	{
		//背景音楽のオーディオソースを作る
		musicAudioSource = this.gameObject.AddComponent<AudioSource>();
		musicAudioSource.playOnAwake = false;
		musicAudioSource.loop = true;

        eatAudioSource = this.gameObject.AddComponent<AudioSource>();
        eatAudioSource.playOnAwake = false;

		// Must run after musicAudioSource is created, since UpdateVolume writes its volume.
		UpdateVolume();
	}

	//SEを再生する
	public void PlaySound(AudioClip sound)
	{
        if (GameData.Instance.getSoundSwitch())
        {
            AudioSource audioSource_new = null;

            if (audioSourceList.Count == 0)
            {
                audioSource_new = this.gameObject.AddComponent<AudioSource>();
                audioSource_new.playOnAwake = false;

                audioSourceList.Add(audioSource_new);
            }
            else
            {
                // The pool grows to at most 11 sources; when all 11 are busy, the call returns
                // without playing.
                if (audioSourceList.Count > 10 && audioSourceList.TrueForAll(s => s.isPlaying))
                {
                    return;
                }
                else
                {
                    // Reuses the first idle source in list order; if every source is busy and the
                    // pool is still under the limit, audioSource_new stays null and a new source
                    // is added below.
                    for (int i = 0; i < audioSourceList.Count; i++)
                    {
                        if (!audioSourceList[i].isPlaying)
                        {
                            audioSource_new = audioSourceList[i];
                            break;
                        }
                    }   
                }
            }


            if (audioSource_new == null)
            {
                audioSource_new = this.gameObject.AddComponent<AudioSource>();
                audioSource_new.playOnAwake = false;

                audioSourceList.Add(audioSource_new);
            }

            audioSource_new.clip = sound;
            audioSource_new.Play();
        }
	}

	//背景音楽を再生する 
	public void PlayMusic(AudioClip music)
	{
		// Restores full volume after MusicVolumeLow's 0.2, but leaves a muted 0 as it is.
		if (musicAudioSource.volume != 0)
			musicAudioSource.volume = 1;

		if (musicAudioSource.isPlaying)
		{
			//同じ背景音楽は最初から再生しないためにチェック
			if (musicAudioSource.clip != music)
			{
				musicAudioSource.Stop();

				musicAudioSource.clip = music;
				musicAudioSource.Play();
			}

		}
		else
		{
			musicAudioSource.clip = music;
			musicAudioSource.Play();
		}
	}

	//背景音楽を低くい設定にする
	public void MusicVolumeLow()
	{
		if (musicAudioSource.volume != 0)
			musicAudioSource.volume = 0.2f;
	}

	//背景音楽を止める
	public void StopMusic()
	{
		if (musicAudioSource.isPlaying)
		{
			musicAudioSource.Stop();
		}
	}

	//背景音楽を一時的に止める
	public void PauseMusic()
	{
		if (musicAudioSource.isPlaying)
		{
			musicAudioSource.Pause();
		}
	}

	//一時的に止まっていた背景音楽を再開する
	public void ResumeMusic()
	{
        // Plays the assigned clip whenever it is not playing, so this also restarts music after
        // StopMusic, which leaves the clip set.
        if (musicAudioSource.clip != null && !musicAudioSource.isPlaying)
		{
			
				musicAudioSource.Play();
		}
	}

	public void UpdateVolume()
	{
		musicAudioSource.volume = GameData.Instance.getMusicSwitch() ? 1 : 0;
	}

	//振動を再生
	public void Vibrate(Vibrate_Level vibrate_level)
	{
        if (GameData.Instance.getShakeSwitch())
        {
            long vibrate_long = 0L;

            // Light maps to 20, medium to 50, and any other level to 100, which is the value
            // handed to Platform.Vibrate.
            if (vibrate_level == Vibrate_Level.Vibrate_Light)
            {
                vibrate_long = 20L;
            }
            else if (vibrate_level == Vibrate_Level.Vibrate_Medium)
            {
                vibrate_long = 50L;
            }
            else
            {
                vibrate_long = 100L;
            }

            Platform.Vibrate(vibrate_long);
        }
	}

    //塗り音を再生
    public void PlayEatSound(int sound_num)
    {
        if (GameData.Instance.getSoundSwitch())
        {
            eatAudioSource.clip = ResourceManager.Instance.sound_cleared[0];
            // Integer division raises the pitch once every two counts: sound_num 0 or 1 gives 1.0,
            // 2 or 3 gives 1.2, and 5 gives 1.4. The clip is always the first entry of
            // sound_cleared.
            eatAudioSource.pitch = 1 + 0.2f * (sound_num / 2);
            eatAudioSource.Play();
        }
    }

}

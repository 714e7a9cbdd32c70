/*
 * Holds a scene's BGM paused at start and plays or stops it when OnCallMusicPlay receives "play"
 * or "stop"; other strings and a missing source are ignored.
 */
using UnityEngine;

namespace UnityChan

{
//シーンに配置するBGM再生用スクリプト
//間奏をつくるため、Playをするだけでなく、
//Pauseを一度挟んでからPlayをするように対応
public class MusicStarter : MonoBehaviour
{

	public AudioSource refAudioSource;	// Audiosourceへの参照
	
	//スタート
	void Start ()
	{
		if (refAudioSource) {
			refAudioSource.Pause();	//曲が最初から再生されないようにPause
		}
	}
	
	//アラームステートから曲を再生・停止する
	public void OnCallMusicPlay(string str){
		if (str == "play") {
			if(refAudioSource){
				refAudioSource.Play();
			}
		}else if(str == "stop"){
			if(refAudioSource){
				refAudioSource.Stop();
			}

		}
	}
}
}

/*
 * MobObjectAnime whose single method plays the kinoko_small sound effect.
 */
using UnityEngine;

public class KinokoMob : MobObjectAnime {
	public KinokoMob(){

	}
	public void StupidSound(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("kinoko_small",-1);
	}
}

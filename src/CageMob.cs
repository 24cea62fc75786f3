/*
 * CageMob's two public methods each play a sound effect that Scene1's LocalMain loads.
 */
using UnityEngine;

public class CageMob : MobObjectAnime {
	public CageMob(){

	}
	public void NipperSound(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("nipper",-1);
	}
	public void CageBroken(){
		SingletonMonoBehaviour<SoundManager>.Instance.PlaySe("cagebroken",-1);
	}
}

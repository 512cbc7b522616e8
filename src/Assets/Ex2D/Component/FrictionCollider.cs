/*
 * Plays scrape or splash feedback when the plane's trigger touches walls or water, unless
 * warPlane.beDestroy is set. Walls give sparks with a metal sound at full volume. Water gives the
 * optional particle system with a water sound at half volume. Leaving any trigger stops every
 * effect.
 */
using UnityEngine;

public class FrictionCollider : MonoBehaviour {
	public WarPlane warPlane;
	public ParticleEmitter particleEm;
	public ParticleSystem particleSys;//僅限於水面
	
		// Use this for initialization
		void Awake(){
		
			//根据玩家选择决定是否播放音效
			if(PlayerInformation.effectSound == 1){
				// With effectSound 1 the AudioSource is disabled, so Play produces no sound.
				this.audio.enabled = false;
			}
		}
		//提供物理碰撞功能
		void OnTriggerEnter(Collider other)
		{
			if(!warPlane.beDestroy){
			if(other.CompareTag("Wall"))
			{
				particleEm.emit = true;
				audio.clip = warPlane.warplaneAudio.metalScrap;
				audio.volume = 1;
				Play();
			}else if(other.CompareTag("Water")){
				//飞机的碰撞区
				if(particleSys){
				particleSys.Play();
				audio.clip = warPlane.warplaneAudio.waterNoise;
				audio.volume = 0.5f;
				//安上物体的旋转方向显示水流漩涡的方向——飞机旋转的方向就是水流的方向
				particleSys.startRotation = transform.root.eulerAngles.y * 0.0174f;
				Play();
				}
				
				}}
		}
		
		void OnTriggerExit(Collider other){
			if(!warPlane.beDestroy){
           Stop();
            }
		}
		public void Play(){
			this.audio.Play();
		}
		
		public void Stop(){
			particleEm.emit = false;
			if(particleSys){
			particleSys.Stop();
			}
			this.audio.Stop();
		}
	}

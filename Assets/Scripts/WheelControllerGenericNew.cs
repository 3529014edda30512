/*
 * Handles the player car's collisions and triggers during gameplay. Hitting a Player-tagged car
 * lowers that car's EnemyHealth by the impact speed and blows it up at zero. The finish trigger
 * scores coins and schedules level completion, and other triggers handle checkpoints, rings, the
 * loop camera and bridge flags. Completion advances the episode's unlock counter, saves UserPrefs
 * and destroys this car, while failure freezes the body and switches the game to CRASHED. The
 * static isLevelFinished flag is reset in Start and blocks finish, checkpoint, crash and damage
 * handling once the level ends.
 */
using UnityEngine;
using System.Collections;

public class WheelControllerGenericNew : MonoBehaviour {

	public GameObject arrow;
	private bool isToBrake;
	/// <summary>
	/// Static: shared by every instance; cleared, with the level-complete coins, when a level's car starts.
	/// </summary>
	public static bool isLevelFinished = false;
	public static bool isToEpisode;
	public GameObject fireworks;
	public GameObject explosion;
	public static bool islevelCompleted;
	public bool isTutorialShown;
	private bool isLoopCameraOn;

	private float thiefCarCurrentHealth;

	// Use this for initialization
	void Start () {
		isLevelFinished = false;
		UserPrefs.LEVELCOMPLETE_TIMEBONUS = UserPrefs.LEVELCOMPLETE_TotalCoins = 0;
	    thiefCarCurrentHealth = LevelHandler.thiefCarHealth;
	}
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnCollisionEnter(Collision collision) 
	{
		// Contacts are ignored unless the game is in GAMEPLAY.
		if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY)
		{
			if(collision.gameObject.CompareTag("Crash") && !isLevelFinished)
			{
				gameObject.GetComponent<CarBlast>().enabled = true;
			}
			else if(collision.gameObject.CompareTag("Player") && !isLevelFinished)
			{
				GameObject obj = collision.gameObject;
				// The relative speed of the two bodies is the damage. For example, with
				// thiefCarHealth 100, a hit at 30 leaves 70, and the bar gets 70 / 100 = 0.7.
				float impactSpeed = collision.relativeVelocity.magnitude;
				EnemyHealth enemy = collision.gameObject.transform.FindChild("HealthBar").GetComponent<EnemyHealth>();
				enemy.thiefCarCurrentHealth -= impactSpeed;
				enemy.UpdateHealth(enemy.thiefCarCurrentHealth / LevelHandler.thiefCarHealth);
				// isDestroyed stops later hits, after health reaches zero, from spawning more
				// explosions or setting ENEMYDESTROYED again.
				if(enemy.thiefCarCurrentHealth <= 0f && !enemy.isDestroyed)
				{
					GameObject pinExplosion = (GameObject)Instantiate(explosion, obj.transform.position, Quaternion.identity);
					// Parenting the explosion to the car makes it follow the car as the force
					// throws it.
					pinExplosion.transform.parent = obj.transform;
					obj.GetComponent<Rigidbody>().AddExplosionForce(800000.0f, obj.transform.position, 100.0f);
					enemy.isDestroyed = true;
					// The wreck stays visible for 4 seconds and is then deactivated.
					StartCoroutine(DestroyEnemyCar(collision.gameObject, 4.0f));
					SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.ENEMYDESTROYED);
				}
            }
		}
	}
	
	IEnumerator DestroyEnemyCar(GameObject g, float t)
	{
		yield return new WaitForSeconds(t);
		g.SetActive(false);
	}
	
	void OnTriggerEnter(Collider collisionInfo){
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY)
		{
			if(collisionInfo.gameObject.name.Equals("LevelCompleteTrigger") && !isLevelFinished)
			{
				arrow.SetActive(false);
				isLevelFinished = true;
				
				// Clearing the follow target makes the camera stop tracking the car before the car
				// is destroyed.
				Camera.main.GetComponent<SmoothFollow>().target = null;
				VehicleStats playerStats = FindObjectOfType<VehicleStats>().GetComponent<VehicleStats>();
				
				float levelRemainingTime = FindObjectOfType<HUDMenuEventListner>().GetRemainingTime();
				// The time bonus is the remaining time divided by 1.5, then truncated. For
				// example, 45 left gives 30, so the total is 200 + 30 = 230 coins.
				levelRemainingTime /= 1.5f;
				UserPrefs.LEVELCOMPLETE_TIMEBONUS = (int)levelRemainingTime;
				UserPrefs.LEVELCOMPLETE_TotalCoins = 200 + (int)levelRemainingTime;
				//Fireworks effect
				StartCoroutine(FireworksEffect());
				// Completion runs 1 + 2 = 3 seconds later, after the three fireworks bursts at 0,
				// 1 and 2 seconds.
				levelCompleted(1.0f);
				SingeltonBase<GAManager>.Instance.LogDesignEvent("LevelSuccess::Level"+UserPrefs.currentLevel);
			}
			
			else if(collisionInfo.gameObject.name.Equals("RespawnTrigger") && !isLevelFinished)
			{
				// The trigger's position and rotation become the respawn point. The trigger is
				// then deactivated, so each checkpoint counts only once.
				UserPrefs.isCheckpointCollected = true;
				UserPrefs.respawnPosition = collisionInfo.transform.position;
				UserPrefs.respawnRotation = collisionInfo.transform.rotation;
				collisionInfo.gameObject.SetActive(false);
			}
			else if (collisionInfo.gameObject.CompareTag("Ring"))
			{
				// RingsManager is told which ring was hit by its instance ID.
				FindObjectOfType<RingsManager>().NextRing(collisionInfo.gameObject.GetInstanceID());
			}
            //loopcam
			else if(collisionInfo.gameObject.name.Equals("LoopCamTrigger") && !isLoopCameraOn)
			{
            	isLoopCameraOn = true;
				Camera.main.GetComponent<SmoothFollow>().EnableLoopCam(true);
			}
			else if(collisionInfo.gameObject.name.Equals("BoostPickUp"))
			{
				StartCoroutine(DisableBoost());
				collisionInfo.gameObject.SetActive(false);
				SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.PICKaTHING);
            }
			else if(collisionInfo.gameObject.name.Equals("BridgeStart"))
			{
				SmoothFollow.bridgeCollider = true;
			}
			else if(collisionInfo.gameObject.name.Equals("BridgeEnd"))
			{
				SmoothFollow.bridgeCollider = false;
			}
			// This check sits outside the else-if chain, so a Crash-tagged trigger enables
			// CarBlast even if its name also matched one of the cases above.
			if(collisionInfo.gameObject.CompareTag("Crash") && !isLevelFinished)
			{
				gameObject.GetComponent<CarBlast>().enabled = true;
			}
		}
	}
	
	IEnumerator DisableBoost()
	{
		yield return new WaitForSeconds(1.7f);
	}
	
	void OnTriggerStay(Collider collisionInfo){
		if(collisionInfo.gameObject.name.Equals("LoopCamTrigger") && isLoopCameraOn)
		{
		}
	}
	
	void OnTriggerExit(Collider collisionInfo){
		// The flag is cleared together with the camera, so the next entry can enable the loop
		// camera again.
		if(collisionInfo.gameObject.name.Equals("LoopCamTrigger") && isLoopCameraOn)
		{
			isLoopCameraOn = false;
			Camera.main.GetComponent<SmoothFollow>().EnableLoopCam(false);
		}
	}
	
	IEnumerator FireworksEffect()
	{
		SingeltonBase<SoundManager>.Instance.Fireworks();
        for(int i=0;i < 3; i++)
		{
			Instantiate(fireworks,transform.position,Quaternion.identity);
            yield return new WaitForSeconds(1);
		}
    }
	
	void levelFail()
	{
		removePhysics();
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELFAILSOUND ,GameManager.GameState.CRASHED);
	}
	public void levelFailed(float time)
	{
		// isLevelFinished is set at once, so no finish, checkpoint or crash handling runs during
		// the delay. The fail state follows time + 2 seconds later.
		isToBrake = true;
		isLevelFinished = true;
		Invoke("levelFail", time + 2f);
	}
	void levelComplete()
	{
		// Progress advances only when the newest unlocked level of this episode is the one
		// completed; completing an earlier level leaves the counters unchanged.
		if(UserPrefs.currentLevel == UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1])
		{
			UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] +=1;
			
			// Past level 24, the episode's counter goes back to 1 and the next episode, if it
			// exists, is unlocked. For example, finishing level 24 in episode 2 sets
			// episodeUnlockArray[2] to true and unlockedEpisodeNumber to 3.
			if(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] > 24)
			{
				UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode - 1] = 1;
				if(UserPrefs.currentEpisode < UserPrefs.episodeUnlockArray.Length)
				{
					UserPrefs.episodeUnlockArray[UserPrefs.currentEpisode] = true;
					UserPrefs.isNewEpisodeUnlocked = true;
					UserPrefs.unlockedEpisodeNumber = UserPrefs.currentEpisode + 1;
				}
			}
		}
		
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.LEVELSUCCESSSOUND ,GameManager.GameState.LEVELCOMPLETE);
		// Coins are added before Save so the reward is stored. The car is destroyed last, which
		// also ends coroutines running on this component.
		UserPrefs.totalCoins += UserPrefs.LEVELCOMPLETE_TotalCoins;
		UserPrefs.Save();
		Destroy(this.gameObject);
	}
	public void levelCompleted(float time)
	{
		Invoke("levelComplete",time + 2f);
	}
	public void removePhysics(){
		// Freezing position and making the body kinematic pins the car in place; addPhysics undoes
		// both settings.
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePosition;
		GetComponent<Rigidbody>().isKinematic = true;
	}
	public void addPhysics(){
		GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
		GetComponent<Rigidbody>().isKinematic = false;
	}
	public void Respawn()
	{
		// The car stays kinematic while it is moved. RespawnEffect then hides and shows its
		// renderers three times over 1 second before physics is restored.
		removePhysics();
		transform.position = UserPrefs.respawnPosition;
		transform.rotation = UserPrefs.respawnRotation;
		StartCoroutine(RespawnEffect());
	}
	IEnumerator RespawnEffect()
	{
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(false);
		yield return new WaitForSeconds(0.2f);
		EnableMeshRendererInChildren(true);
		addPhysics();
	}
	public void RigidBodyPause(bool status)
	{
		// Pausing brakes the car and freezes its position but keeps the body non-kinematic, unlike
		// removePhysics. Unpausing clears all constraints.
		if(status){
			gameObject.GetComponent<VehicleControl>().brake = true;
			gameObject.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.FreezePosition;
		}else{
			gameObject.GetComponent<VehicleControl>().brake = false;
			gameObject.GetComponent<Rigidbody>().constraints =  RigidbodyConstraints.None;
		}
	}
	void EnableMeshRendererInChildren(bool enable)
	{
		// Renderers are looked up on each call, so children added since the last blink are
		// included.
		MeshRenderer[] meshRenderers = transform.GetComponentsInChildren<MeshRenderer>();
		foreach(MeshRenderer mesh in meshRenderers)
		{
			mesh.enabled = enable;
		}
		SkinnedMeshRenderer[] skinnedRenderers = transform.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach(SkinnedMeshRenderer skinnedMesh in skinnedRenderers)
		{
			skinnedMesh.enabled = enable;
		}
	}
}

/*
 * Moves the truck along +x at currentSpeed every frame and publishes its pre-move position in
 * s_v3TruckPosition. Health changes go through TakeDamage, SetHealth and GradualHealToMax, each
 * updating the Hud as a fraction of GameParameters.truckHitPoints, and the first drop to zero, or
 * WinGame, starts the game-over sequence. A repeating TrackDistance call turns travelled x into
 * whole score steps for GameController and missions. Reset restores health, restarts distance
 * tracking and returns the truck to its start position; SetupTruckModel and SetupSkybox load
 * per-scene assets from Resources.
 */
using UnityEngine;
using System.Collections;

public class Truck : MonoBehaviour
{
	private float currentSpeed;
	private Vector3 moveVector = Vector3.zero;
	
	[HideInInspector]
	public int health;
	
	public Transform grenadeSpawnPoint;
	public bool takesGrenadeDamage;
	public static float defaultSpeed = 25f;
	
	int distanceScoreIncrements = 1;
	public static Truck instance;
	SmoothShake2[] cameraTweens;
	
	public static Vector3 s_v3TruckPosition;
	
	public ParticleHelper deathExplosion;
	
	public Renderer truckRenderer;
	
	Transform myTransform;
	[HideInInspector]
	public bool playingDeath;
	
	public Transform tailGate;
	public ParticleHelper repairParticles;
	bool isRepairing;
	
	public ParticleHelper damageParticlesLeft, damageParticlesRight;
	public CameraShake cameraShake;
	Vector3 startPosition;
	
	public GameObject truckModelParent;
    public Renderer skybox;
	
	public Camera truckCamera;
	
	Explosion playDeathExplosion;
	float distance;
	float nextDistanceTarget;
	float totalDistanceDurPause;
	bool wasWeaponDialogUp;
	
	[HideInInspector]
	public float timeOfLastRepair = -1f;
	
	void Awake()
	{
		instance = this;
		myTransform = transform;
		// Kept for ResetPosition, which puts the truck back here.
		startPosition = myTransform.position;
		
		currentSpeed = GameParameters.truckSpeed;
		Menu.OnUnPauseListener += UnPauseListener;
		
		cameraTweens = GetComponentsInChildren<SmoothShake2>();
	}
	
	void Start()
	{
		if (SoundManager.instance.SoundEnabled())
		{}
		else
		{
			audio.Stop();
		}
		
		ResetHealth();
		SetupTruckModel();
		SetupSkybox();
		
		int gamesPlayed = LifetimeStatsTracker.instance.GetGamesPlayed();
		// I used 1 because the logic is off by one in GameController and so that number is already been incremented by the time we check it here.
		if(gamesPlayed <= 1)
		{
			// The flag is written before the coroutine runs, so later launches never retry, even
			// if that coroutine times out without granting coins.
			if( KeychainPrefs.HasKey("GaveStartCoins") == false)
			{
				// Give me my coooooooins
				KeychainPrefs.SetInt("GaveStartCoins", 1);
				StartCoroutine(AssignStartCoins());
			}
		}
	}
	
	/// <summary>
	/// Checks every 0.1 s for up to 5 × GameController.timeScale seconds of Time.time and grants
	/// coinStartValue once, as soon as it is positive; a value that stays zero grants nothing.
	/// </summary>
	IEnumerator AssignStartCoins() {
		// Give us time to check against our backup logic for the singular coin start
		float timeoutLength = 5.0f * GameController.timeScale;
		float startTime = Time.time;
		
		while(Time.time < startTime + timeoutLength) {
			yield return new WaitForSeconds(0.1f);
			if((int)GameParameters.coinStartValue > 0) {
				InventoryManager.instance.AddItemCount(InventoryManager.ComsumableType.Coins, (int)GameParameters.coinStartValue, InventoryManager.TransactionType.None);
				yield break; // To exit our loop
			}
		}
	}
	
	void OnDestroy()
	{
		Menu.OnUnPauseListener -= UnPauseListener;
	}

	
	// Update is called once per frame
	void Update ()
	{
		// The position is read before moving, so s_v3TruckPosition trails the truck by one frame's
		// step.
		moveVector = myTransform.position;
		s_v3TruckPosition = moveVector;
		// currentSpeed is zeroed by ResetPosition while the road tiles rebuild.
		moveVector.x += currentSpeed * Time.deltaTime;
		myTransform.position = moveVector;
	}
	
	public void QuickShake(float dur=.4f)
	{
		if(cameraShake != null)
		{cameraShake.QuickShake(dur);}
	}
	
	public void HealToMax()
	{
		StartCoroutine("GradualHealToMax");
		
		repairParticles.ActivateAndPlay();
		timeOfLastRepair = Time.time;
	}
	
	/// <summary>
	/// Counts a float up by 5 per second of frame time and shows it on the Hud, while the health
	/// field is not touched until the loop ends and then jumps to max; from 10 of 20 this takes
	/// about 2 seconds of summed frame time. isRepairing makes TakeDamage ignore hits meanwhile.
	/// </summary>
	IEnumerator GradualHealToMax()
	{
		isRepairing = true;
		int maxHealth = (int)GameParameters.truckHitPoints;
		
		float startHealth = health;
		while(startHealth < maxHealth)
		{
			startHealth += Time.deltaTime * 5f;
			Hud.UpdateHealth(startHealth / maxHealth);
			yield return new WaitForSeconds(Time.deltaTime);
		}
		
		health = maxHealth;
		Hud.UpdateHealth(1f);
		isRepairing = false;
	}
	
	public bool IsMaxHealth()
	{
		return health == (int)GameParameters.truckHitPoints;
	}

	public void SetHealth(int h)
	{
		health = h;
		Hud.UpdateHealth((float)health / (int)GameParameters.truckHitPoints);
	}
	
	public void TakeDamage(int damage)
	{
		if(isRepairing)
		{return;}
		
		// The warning uses health before this hit, so it shows only when the truck already had 1
		// to 3 left; 5 minus 3 gives 2 with no warning, and the next hit warns.
		if (health <= 3 && health > 0) {
			
			UIDeadManager.Instance.ShowDeadWarring();
			
		}
		health = health - damage;
		if(health <= 0)
		{
			health = 0;
			// playingDeath, shared with WinGame, lets only the first game over start; later hits
			// still clamp health at 0.
			if(!playingDeath)
			{
				playingDeath = true;
				Hud.instance.ShowGameOverText(false);
				StartCoroutine(PlayGameOver(false));
				
				SaveGame.instance.DelSavedGame();
			}
		}
		

		// For example 15 health of 20 hit points shows 0.75.
		Hud.UpdateHealth((float)health / (int)GameParameters.truckHitPoints);
		
		QuickShake();
	}
    public void WinGame(bool beWin)
    {
        if (!playingDeath)
        {
            playingDeath = true;
            Hud.instance.ShowGameOverText(beWin);
            StartCoroutine(PlayGameOver(beWin));

            SaveGame.instance.DelSavedGame();
        }
    }
	/// <summary>
	/// Stops distance tracking, sets off the explosion and kills every EnemyCharacter under the
	/// tail gate, then after 2.2 seconds hands the win or loss to GameController.
	/// </summary>
	public IEnumerator PlayGameOver(bool beWin)
    {
		CancelInvoke("TrackDistance");

        CoinGoblin.bossInstance.AddDistance();
		SoundManager.instance.PlaySoundFromResources("Sounds/Game/SndGame_nuke_explode", false, 1, true);
		LaunchBombs.instance.RemoveWeapon();
		
		foreach(SmoothShake2 tween in cameraTweens)
		{tween.TweenedReset();}
		
		deathExplosion.ActivateAndPlay();
		
		EnemyCharacter[] enemiesOnTruck = tailGate.gameObject.GetComponentsInChildren<EnemyCharacter>();
		foreach(EnemyCharacter enemy in enemiesOnTruck)
		{
            enemy.ApplyExplosion(new Vector2(-.1f, 10), true);
			enemy.enemyObject.Kill(GrenadeManager.GrenadeType.None, true);
		}
		
		yield return new WaitForSeconds(2.2f);
		
        GameController.instance.PlayerGameOver(beWin);
    }

	/// <summary>
	/// Same opening steps as PlayGameOver, but after the delay it waits for the unlock dialogs and
	/// for the weapon dialog to close before reporting the death.
	/// </summary>
	IEnumerator PlayDeath()
	{
		CancelInvoke("TrackDistance");
		
		CoinGoblin.bossInstance.AddDistance();
		SoundManager.instance.PlaySoundFromResources("Sounds/Game/SndGame_nuke_explode", false, 1, true);
		LaunchBombs.instance.RemoveWeapon();
		
		foreach(SmoothShake2 tween in cameraTweens)
		{tween.TweenedReset();}
		
		deathExplosion.ActivateAndPlay();
		
		EnemyCharacter[] enemiesOnTruck = tailGate.gameObject.GetComponentsInChildren<EnemyCharacter>();
		foreach(EnemyCharacter enemy in enemiesOnTruck)
		{
            enemy.ApplyExplosion(new Vector2(-.1f, 10), true);
			enemy.enemyObject.Kill(GrenadeManager.GrenadeType.None, true);
		}
		
		yield return new WaitForSeconds(2.2f);
		
		yield return StartCoroutine(EnemyManager.instance.PlayUnlockLevelDialogs());
		
		while(WeaponLevelDialog.instance.isActive)
			yield return null;
		GameController.instance.PlayerDied();
	}
	
	void UpdateDamageVisuals()
	{
		
	}
	
	public void ResetHealth()
	{
		// Clearing playingDeath lets the next game reach game over again.
		playingDeath = false;
		
		health = (int)GameParameters.truckHitPoints;
		Hud.UpdateHealth(1f);
	}
	
	public void Reset()
	{
		ResetHealth();
		ResetDistance();
		StartCoroutine(ResetPosition());
	}
	
	/// <summary>
	/// Speed returns as GameParameters.truckSpeed 0.1 s after the road tiles reset.
	/// </summary>
	IEnumerator ResetPosition()
	{
		myTransform.position = startPosition;
		
		currentSpeed = 0;
		
		RoadTileManager.instance.Reset();
		yield return new WaitForSeconds(0.1f);
		
		currentSpeed = GameParameters.truckSpeed;
	}
	
	// Resets the distance tracking and starts tracking again from the current position.
	public void ResetDistance()
	{	
		wasWeaponDialogUp = false;
		lastXBeforePause = -1;
        totalDistanceDurPause = 0; //in score only. Originall distnace with local score tracking
        distanceStart = transform.position.x; //in score only. Originall distnace with local score tracking
        distance = 0;
		nextDistanceTarget = 0;
		
 		// Runs TrackDistance now and every 0.1 s until PlayGameOver or PlayDeath cancels it.
 		InvokeRepeating("TrackDistance", 0, 0.1f);
	}
	
	bool sentTapjoyScoreEvent = false;
    float lastXBeforePause = -1;
	void TrackDistance()
	{	
        // Needed to pause increment of distance while weapon dialog is up.
        if(wasWeaponDialogUp)
        {
            // The x covered since lastXBeforePause is added to the excluded total, so that stretch
            // never counts.
            totalDistanceDurPause += (transform.position.x - lastXBeforePause);
            
            wasWeaponDialogUp = false;
        }
        
		// Distance is x travelled since distanceStart minus any excluded stretches.
		distance = transform.position.x - distanceStart - totalDistanceDurPause;
		
		if(EnemyManager.instance != null && EnemyManager.instance.errorDetected)
		{return;}
		
		// Each call scores at most one increment of distanceScoreIncrements and raises the target
		// by the same amount, and only while the game has started and no death is playing.
		if(distance > nextDistanceTarget && playingDeath == false && Menu.instance.beStarted)
		{
			// The first step, from a target of 0, scores but is not broadcast to missions.
			if(nextDistanceTarget != 0)
			{MissionManager.Singleton.BroadcastMessage("OnTravelled", distanceScoreIncrements, SendMessageOptions.DontRequireReceiver);}
			
			bool hasNotSentEvent = false == sentTapjoyScoreEvent;
			if (hasNotSentEvent && "Google".Equals(GameConstants.app_platform) && GameController.instance.distance > 2000) {
				sentTapjoyScoreEvent = true;
			}
			
			nextDistanceTarget += distanceScoreIncrements;
			GameController.instance.ScoreDistance(distanceScoreIncrements);
		}
	}
	
    float distanceStart;
	
	// Explosion takedamage    
	public void ApplyDamageFromExplosion(Grenade.ExplosionInfo explosionInfo)
	{
		if(takesGrenadeDamage)
		{
			// Distance is measured with the explosion moved to the truck's height; damage is power
			// × sqrt(1/dist), so power 20 at distance 4 deals 10.
			float dist = Vector3.Distance(new Vector3(explosionInfo.x, transform.position.y, explosionInfo.z), transform.position);
			float mag = Mathf.Sqrt(1f/dist);
			TakeDamage((int)(mag * explosionInfo.power));
			
			GetComponentInChildren<SmoothShake>().OverrideShake(10);
		}
	}
	
	public void ShakeScreen()
	{
		GetComponentInChildren<SmoothShake>().OverrideShake(10);
	}
	
	public Transform GetTailGateObject()
	{
		return tailGate;
	}
	
	void UnPauseListener()
	{
	}
	
	public void PlayDamageParticles(bool right)
	{
		if(right)
		{
			damageParticlesRight.ActivateAndPlay();
		}
		else
		{
			damageParticlesLeft.ActivateAndPlay();
		}
	}
	
	public void EnableSounds(bool enable)
	{
		if(enable)
		{
			audio.Play();
		}
		else
		{
			audio.Stop();
		}
	}
	
	/// <summary>
	/// Defaults for the first model when no truckModelParent is assigned; each replacement
	/// afterwards copies the old model's local transform.
	/// </summary>
	Vector3 truckModelPos = new Vector3(0, -.25f, 2.25f);
	Vector3 truckModelScale = new Vector3(1.85f, 1.7f, 1.7f);
	Quaternion truckModelRotation = Quaternion.identity;
	public void SetupTruckModel()
	{
		if(truckModelParent != null)
		{
			// Since we are only one instance of the truck and our level to level modification isn't that different,
			// we'll save the size, pos, and rotation before we destroy it
			truckModelPos = truckModelParent.transform.localPosition;
			truckModelScale = truckModelParent.transform.localScale;
			truckModelRotation = truckModelParent.transform.localRotation;
			
			Object.Destroy(truckModelParent);
		}
		
		// The prefab path ends in the current scene name, and the new model is parented to the
		// tail gate with the saved transform.
		GameObject truckLoad = (GameObject)Resources.Load("TruckPrefabs/truck_" + RoadTileManager.instance.GetCurrentSceneInfo().sceneName, typeof(GameObject));
		GameObject truckLoader = (GameObject)Object.Instantiate(truckLoad);
		truckLoader.transform.parent = tailGate;
		truckLoader.transform.localScale = truckModelScale;
		truckLoader.transform.localPosition = truckModelPos;
		truckLoader.transform.localRotation = truckModelRotation;
		truckModelParent = truckLoader;
		truckRenderer = truckLoader.GetComponent<TruckModelPrefab>().truckRenderer;
		
		// The tail gate's SmoothShake is pointed at the new model's animation for its bump.
		SmoothShake attachedPos = tailGate.GetComponent<SmoothShake>();
		attachedPos.bumpAnim = truckLoader.animation;
	}
	
	public void ShowCombo(int level){
		MYComboShowManager.GetInstance().ShowCombo(level);
	}
	public void ShowBullseye() {
		MYComboShowManager.GetInstance().ShowBullseye();
	}
	
	public void SetupSkybox()
	{
		// Loads the skybox texture for the current scene by the same naming scheme as the truck
		// prefab.
		skybox.material.mainTexture = (Texture2D)Resources.Load("Textures/BG/skybox_" + RoadTileManager.instance.GetCurrentSceneInfo().sceneName, typeof(Texture2D));
	}
}

/*
 * Runs the driving HUD for one level. Start resets the static input flags, loads the level's time
 * limit, halves the music and picks the steering widgets from UserPrefs.accelerometerFactor.
 * Button handlers only set static flags. FixedUpdate turns those flags into ramped steer,
 * accelerate and reverse values, drains or refills the boost bar, and counts the timer down to a
 * time-out. A second strand handles traffic stops: EnableStopCarButton records a candidate car,
 * and the stop button holds it. A challan or warning marks it checked, and the go button or a
 * 20-second wait releases it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*******************************************************************
 * Menu handler for the in-game HUD.
 * This will hold the actions to the buttons and their triggers.
 * *****************************************************************/

public class HUDMenuEventListner : MonoBehaviour
{

		public GameObject joystick;

		
		public UISprite rpmSprite;
		public UISprite boostSprite;

		public UILabel timerLabel;

		public UILabel speedLabel;

		public UILabel gearLabel;
		public UILabel stuntLabel;

		private GameObject player1;

		public UILabel camheightLabel;
		public UILabel camDistanceLabel;

		

		public GameObject respawnBtn;

		public GameObject alertSprite;

		public GameObject leftRespawnBtn;

		public GameObject tutorialPanel;

		public GameObject boostBtn;

		public GameObject enterCarBtn;
		public GameObject exitCarBtn;

		public GameObject challanBtn;
	 	public GameObject issueWarningBtn;
		public GameObject btnCarStop;

		public GameObject arrestBtn;

		public GameObject btnCarGo;

		/// <summary>
		/// True from a successful stop-button press until the car is released. While it is true,
		/// EnableStopCarButton does nothing and FixedUpdate accumulates carStoppedTime.
		/// </summary>
		private bool isCarStopped = false;


		public playerManager playermanager;

		// vehicle input

			public static bool isReverse = false;
			public static bool isAccel   = false;
			public static bool isLeft    = false;
			public static bool isRight   = false;
			public static bool isBoost   = false;

			private GameObject car;

			public static bool isBrakePressed = false;

			public static float steerPressedTime    = 0;
			public static float accelPressedTime    = 0;
			public static float reversePressedTime  = 0;
			public static float brakePressedTime    = 0;

			public static bool isReset = false;

		// end

		// vehicle stats
		private VehicleStats stats;
		// end

		public float time;

		/// <summary>
		/// Camera preset index, cycled from 1 through 9 by onClickCameraButton.
		/// </summary>
		private int cameraPosition = 1;

		private float stuntTextShowTime;

		private bool isStuntLabelShown = false;

		public static bool isTutorialShown = false;
		public static bool isSpringTutorialShown = false;

		private DeviceOrientation orientation;

		public static bool igonreStuntText = false;
		public static float ignoreStuntTextTime = 0;

		public static bool boostIndicator = false;
		public static bool respawnIndicator = false;
		
		public GameObject boostArrowIndicator;
		public GameObject respawnArrowIndicator;

		/// <summary>
		/// True while the accelerator's extra music cut is in effect. It decides whether OnDestroy
		/// multiplies the volume by 8 or by 2.
		/// </summary>
		bool soundChanged = false;

		AudioSource soundManagerAudio;

		public GameObject[] objectiveSprites;

		bool isTutorialPresent;

		/// <summary>
		/// Per-fixed-step increment for the touch-steering and pedal ramps; holding a button for 40
		/// steps reaches 1.0.
		/// </summary>
		float factor = 0.025f;

		bool isFirstTime = true;



		// Use this for initialization
		void Start () {
			SingeltonBase<GAManager>.Instance.LogDesignEvent("LevelStart::Level" + UserPrefs.currentLevel);
			orientation = Input.deviceOrientation;
			// These input flags are static, so they keep their values across scene reloads. They
			// are cleared here so a new level never starts with a held accelerator, boost or turn.
			isBrakePressed = false;
			isBoost			=	false;
			isReverse		=	false;
			isAccel   		= 	false;
			isLeft    		= 	false;
			isRight   		= 	false;

			steerPressedTime	=	0;
			accelPressedTime    =	0;
			brakePressedTime	=	0;

			isReset	=	false;
			car = FindObjectOfType<WheelControllerGenericNew>().gameObject;

			rpmSprite.fillAmount = 0;

			// Episode and level are 1-based, so both are shifted to index the table; episode 1,
			// level 3 reads entry [0, 2].
			time = Constants.timePerLevel[UserPrefs.currentEpisode - 1, UserPrefs.currentLevel  - 1];
			timerLabel.text = ((int)time).ToString();

			igonreStuntText = true;
			isTutorialShown = false;

			ignoreStuntTextTime = Time.time;
			isInsideRedSpot = false;
			boostIndicator = false;
			boostBtn.GetComponent<TweenScale>().enabled = false;
			boostArrowIndicator.SetActive(false);

			// A GameObject named SoundManager with an AudioSource must exist in the scene before
			// this HUD starts.
			soundManagerAudio =  GameObject.Find("SoundManager").GetComponent<AudioSource>();
			// Music is halved while this HUD exists. OnDestroy doubles it back, and undoes a held
			// accelerator's cut, so the two must stay paired.
			soundManagerAudio.volume /= 2;

			SingeltonBase<SubMenusManager>.Instance.SetHud(this.gameObject);

			// Both traffic-stop buttons start hidden. isCarStopped is still false, so the stop
			// call goes through and also clears trafficCar.
			EnableStopCarButton(false);
			EnableGoCarButton(false);

			enterCarBtn.SetActive(false);
			exitCarBtn.SetActive(true);

			// Mode 0 shows the on-screen wheel, mode 1 steers by tilt with no steering widgets,
			// and mode 2 shows left and right buttons. Any other value leaves the widgets as they
			// were placed in the scene.
			if (UserPrefs.accelerometerFactor==0) {
				leftSteerBtn.SetActive(false);
				rightSteerBtn.SetActive(false);
				steeringWheel.gameObject.SetActive(true);
			} else if (UserPrefs.accelerometerFactor == 1) {
				leftSteerBtn.SetActive(false);
				rightSteerBtn.SetActive(false);
				steeringWheel.gameObject.SetActive(false);
			} else if (UserPrefs.accelerometerFactor == 2) {
				leftSteerBtn.SetActive(true);
				rightSteerBtn.SetActive(true);
				steeringWheel.gameObject.SetActive(false);
			}
		}

		void OnDestroy() {
			if (soundManagerAudio) {
				// Worked numbers for a starting volume v: Start leaves v/2, and a held accelerator
				// leaves v/8. Multiplying by 8 or by 2 returns v in either case.
				soundManagerAudio.volume *= soundChanged ? 8 : 2;
			}
		}

		public void ShowTutorial(string tutorialText, float t) {
			StartCoroutine(ShowTutorialWait(tutorialText, t));
		}

		/// <summary>
		/// WaitForSeconds runs on scaled time, so the delay does not elapse while Time.timeScale is
		/// 0. Setting isTutorialShown pauses the level timer in FixedUpdate until a tap closes the
		/// panel.
		/// </summary>
		public IEnumerator ShowTutorialWait(string tutorialText, float t) {
			yield return new WaitForSeconds(t);
			tutorialPanel.SetActive(true);

			isTutorialShown = true;
			tutorialPanel.transform.FindChild("tutorialLabel").GetComponent<UILabel>().text = tutorialText;
		}

		void Update () {
			// Any click or tap anywhere closes the tutorial and lets the timer run again. A tap is
			// read once a frame, as the device reports it.
			if (isTutorialShown && Input.GetMouseButtonDown(0)) {
				isTutorialShown = false;
				tutorialPanel.SetActive(false);
			}
		}

		void FixedUpdate () {

			if (boostIndicator) {
				boostBtn.GetComponent<TweenScale>().enabled = true;
				if (!boostArrowIndicator.activeSelf) {
					boostArrowIndicator.SetActive(true);
				}
			} else if (!boostIndicator) {
				boostBtn.GetComponent<TweenScale>().enabled = false;
				boostArrowIndicator.SetActive(false);
			}

			if (respawnIndicator) {
				leftRespawnBtn.GetComponent<TweenScale>().enabled = true;
				if (!respawnArrowIndicator.activeSelf) {
					respawnArrowIndicator.SetActive(true);
				}
			} else {
				leftRespawnBtn.GetComponent<TweenScale>().enabled = false;
				respawnArrowIndicator.SetActive(false);
			}

			// Together with the else branch at the end of this method, an idle bar below full
			// gains 0.0008 per fixed step, so an empty bar refills in about 1250 steps.
			if(boostSprite.fillAmount < 1 && !isBoost) {
					boostSprite.fillAmount += 0.0003f;
			}

			if (isCarStopped) {
				// Inside FixedUpdate, Time.deltaTime returns the fixed step length, so this counts
				// seconds since the stop.
				carStoppedTime += Time.deltaTime;
			}

			// Releases a held car on its own after 20 seconds unless isInsideRedSpot is set.
			// Besides the go-button steps, it also hides the driver and the police options.
			if (carStoppedTime > 20 && isCarStopped && !isInsideRedSpot) {
				lastStoppedTrafficCar.stopCar = false;
				lastStoppedTrafficCar = null;
				EnableGoCarButton(false);
				isCarStopped = false;
				SingeltonBase<LevelHandler>.Instance.HideDriver();
				DisablePoliceOptions();
				carStoppedTime = 0;
				isInsideRedSpot = false;
			}

			// The countdown runs only during GAMEPLAY and while no tutorial panel is open.
			if (SingeltonBase<GameManager>.Instance.GetCurrentGameState() == GameManager.GameState.GAMEPLAY && !isTutorialShown) {

				time = time - Time.deltaTime; 
				// The isLevelFinished check keeps a finished level from turning into a time-out.
				// Setting timeScale to 0 also stops further FixedUpdate calls, so this runs once
				// until AddTime resumes time.
				if (time <= 0 && !WheelControllerGenericNew.isLevelFinished) {
					SingeltonBase<GAManager>.Instance.LogDesignEvent("TimeUp::Level" + UserPrefs.currentLevel);
					SingeltonBase<LevelHandler>.Instance.EnableJoyStick(false);
					SingeltonBase<GameManager>.Instance.ChangeState(GameManager.GameState.TIMEOVER);
					Time.timeScale = 0;
				}
				// The int cast truncates toward zero, so 12.7 shows "12" and -0.3 shows "0".
				timerLabel.text = ((int)time).ToString();
			}

			// Touch mode ramps steering by factor each step with no bound here. The release
			// handlers reset it to 0.
			if(UserPrefs.accelerometerFactor == 2) {
				if(isLeft) {
						steerPressedTime -= factor;
				}
				else if(isRight) {
						steerPressedTime += factor;
				}
			}

			if (UserPrefs.accelerometerFactor == 0) {
				steerPressedTime = steeringWheel.GetInput();
			}

			if(UserPrefs.accelerometerFactor == 1) {
				// Tilt has a dead zone: |x| up to 0.2 gives 0, and beyond that the output is x *
				// 1.5, so x = 0.3 gives 0.45.
				if((Input.acceleration.x*2) < -0.4f || (Input.acceleration.x*2) > 0.4f) {
						steerPressedTime = Input.acceleration.x*1.5f;
				}
				else {
						steerPressedTime = 0;
				}
			}
			// Accelerate wins over reverse. The active value grows by 0.025 per step while the
			// other is zeroed, so switching direction restarts from zero.
			if(isAccel) {
					accelPressedTime = factor + accelPressedTime;
					reversePressedTime = 0;
			}
			else if(isReverse) {
					reversePressedTime = factor + reversePressedTime;
					accelPressedTime   = 0;
			}
			else {
					accelPressedTime 	= 0;
					reversePressedTime = 0;
			}

			// Each boosted step adds 0.1 to forward velocity and drains 0.005, so a full bar lasts
			// 200 steps. On empty, boost ends even if the button is still held.
			if(isBoost) {
					if(boostSprite.fillAmount > 0) {
						Camera.main.GetComponent<MotionBlur>().enabled = true;
						car.GetComponent<Rigidbody>().velocity += car.transform.forward * 0.1f;
						boostSprite.fillAmount -= 0.005f;
					}
					else {
						isBoost = false;
						Camera.main.GetComponent<MotionBlur>().enabled = false;
					}
			}
			else {
				if(boostSprite.fillAmount < 1)
					boostSprite.fillAmount += 0.0005f;
			}
	}
	
	public void EnableRespawnBtn(bool status)
	{
		respawnBtn.SetActive(status);
	}
	
	public void onClickPauseButton(){
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		Time.timeScale = 0;
		SingeltonBase<GameManager>.Instance.ChangeState(GameManager.SoundState.BUTTONCLICKSOUND , GameManager.GameState.PAUSED);	
	}

	public void onClickCameraButton(){
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		cameraPosition ++;

		// From 9 the index becomes 10 and wraps to 1.
		if (cameraPosition > 9) {
			cameraPosition = 1;
		}

		Camera.main.GetComponent<SmoothFollow>().SetCameraAngle(cameraPosition);
	}

	public void onPressRespawn(bool isDown){
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;

		// Pressing respawn also clears the flashing respawn prompt that FixedUpdate would
		// otherwise keep on.
		respawnIndicator = false;
		leftRespawnBtn.GetComponent<TweenScale>().enabled = false;
		respawnArrowIndicator.SetActive(false);
		Camera.main.GetComponent<VehicleCamera>().RestCar();
	}
	
	public void onPressAccelerateBack(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		isReverse = true;

	}
	
	public void onReleaseAccelerateBack()
	{
		isReverse = false;
	}

	public void onPressAccelerateForward(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		isAccel = true;

		if (!soundChanged) {
			// Cuts the music to a quarter once per hold, so v/2 becomes v/8. soundChanged stops
			// repeated press events from cutting it again.
			soundManagerAudio.volume = soundManagerAudio.volume - (soundManagerAudio.volume * 75/100);
			soundChanged = true;
		}

	}
	
	public void onReleaseAccelerateForward()
	{
		if (soundChanged) {
			// Multiplying by 4 undoes the quarter cut (v/8 back to v/2) and leaves the Start
			// halving in place.
			soundManagerAudio.volume = soundManagerAudio.volume * 4;
			soundChanged = false;
		}
		
		isAccel = false;
	}

	public void onPressBrake(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return; 
		isBrakePressed = true;

	}
	
	public void onReleaseBrake()
	{
		isBrakePressed = false;
	}


	public void onPressBoost(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		isBoost = true;
		// Boost also sets isAccel, so the accelerator ramps while boosting; onReleaseBoost clears
		// both flags. This path does not apply the music cut.
		isAccel = true;
		boostIndicator = false;

		boostBtn.GetComponent<TweenScale>().enabled = false;
		boostArrowIndicator.SetActive(false);
	}
	
	public void onReleaseBoost()
	{
		isBoost = false;
		Camera.main.GetComponent<MotionBlur>().enabled = false;
		isAccel = false;
	}
	
	public void onPressTurnLeft(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		isLeft = true;
	}
	
	public void onReleaseTurnLeft()
	{
		// Resets the steering ramp so the next press starts from zero.
		steerPressedTime = 0;
		isLeft = false;
	}
	
	public void onPressTurnRight(bool isDown)
	{
		if(SingeltonBase<GameManager>.Instance.GetCurrentGameState()!=GameManager.GameState.GAMEPLAY)
			return;
		isRight = true;
	}
	
	public void onReleaseTurnRight()
	{
		steerPressedTime = 0;
		isRight = false;
	}

	public void AddTime(float time) {
		// A time-out sets timeScale to 0, so this restores normal time before extending the
		// remaining seconds.
		Time.timeScale = 1;
		this.time += time;
	}

	public void ShowRespawnButton(bool show) {
		respawnBtn.SetActive(show);
	}

	public void ShowAlert(bool show) {
		alertSprite.SetActive(show);
	}

	public float GetRemainingTime() {
		return time;
	}
	
	public void ArrestButton(bool enable, float t = 0) {
		// The show or hide happens after t seconds of scaled time; t = 0 applies it on the next
		// frame.
		StartCoroutine(ArrestButtonWait(enable, t));
	}
	
	public IEnumerator ArrestButtonWait(bool enable, float t) { 
		yield return new WaitForSeconds(t);
		arrestBtn.gameObject.SetActive(enable);
	}
	
	public void OnPressArrestButton() {
		ArrestButton(false);
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.ARRESTED);
	}

	public void EnableStopCarButton(bool enable, TSSimpleCar trafficCar = null) {
		// Ignored while a car is held, so the button and trafficCar stay fixed during a stop.
		// Calling with defaults clears trafficCar.
		if (!isCarStopped) {
			btnCarStop.SetActive(enable);
			this.trafficCar = trafficCar;
		}
	}

	public void EnableGoCarButton(bool enable, float t = 0) {
		StartCoroutine(EnableGoCarButtonWait(enable, t));
	}
	
	public IEnumerator EnableGoCarButtonWait(bool enable, float t) {
		yield return new WaitForSeconds(t);
		btnCarGo.SetActive(enable);
	}

	public void ShowEnterButton(bool status) {
		enterCarBtn.SetActive(status);
	}

	public void OnPressStopCarButton() {
		// trafficCar must already be set by EnableStopCarButton. A car checked before is refused,
		// with a message shown after 1 second.
		if (!trafficCar.isStoppedBefore) {
			SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.STOPCAR);

			trafficCar.stopCar = true;
			// Only one car is held at a time, so the previously held car is released first.
			if (lastStoppedTrafficCar != null) {
				lastStoppedTrafficCar.stopCar = false;
			}
			lastStoppedTrafficCar = trafficCar;

			// This must run before isCarStopped becomes true; otherwise EnableStopCarButton would
			// skip the call and the button would stay visible.
			EnableStopCarButton(false);
			carStoppedTime = 0;
			isCarStopped = true;
		} else {
			ShowTutorial("You have already checked this vehicle. Try another.", 1);
		}
	}
	
	public void OnPressGoCarButton() {
		// Expects a held car. lastStoppedTrafficCar is null when nothing is stopped.
		lastStoppedTrafficCar.stopCar = false;
		lastStoppedTrafficCar = null;
		EnableGoCarButton(false);
		isCarStopped = false;
		carStoppedTime = 0;
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.LETGOCAR);
	}

	public void onClickEnterCar() {
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.ENTERCAR);
		
		enterCarBtn.SetActive(false);
		exitCarBtn.SetActive(true);
	}

	public void EnablePoliceOptions(bool warningBtn, bool chBtn) {
		enterCarBtn.SetActive(false);
		exitCarBtn.SetActive(false);
		issueWarningBtn.SetActive(warningBtn);
		challanBtn.SetActive(chBtn);
	}

	/// <summary>
	/// Closes the police options; the exit button shows again while the police is in the car.
	/// </summary>
	public void DisablePoliceOptions() {
		issueWarningBtn.SetActive(false);
		challanBtn.SetActive(false);
		exitCarBtn.SetActive(!playermanager.gameObject.activeSelf);
	}

	public void onClickChallanbtn() {
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.PERFORMCHALLAN);
		// Marking the car checked makes OnPressStopCarButton refuse it later. isInsideRedSpot
		// suspends the 20-second auto-release, and the stop clock restarts.
		lastStoppedTrafficCar.isStoppedBefore = true;
		isInsideRedSpot = true;
		carStoppedTime = 0;
	}

	public void onClickEIssueWarning() {
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.ISSUEWARNING);
		// Same steps as the challan handler, with the warning state sent to LevelHandler.
		lastStoppedTrafficCar.isStoppedBefore = true;
		isInsideRedSpot = true;
		carStoppedTime = 0;
	}

	public void onClickExitCar() {
		SingeltonBase<LevelHandler>.Instance.SetCurrentLevelState(LevelHandler.LevelState.EXITCAR);

		enterCarBtn.SetActive(true);
		exitCarBtn.SetActive(false);
		// Hides the stop button on foot; this only takes effect when no car is held.
		EnableStopCarButton(false);
	}

	public TSTrafficSpawner traffic;

	public void onIncreaseTraffic() {
		int amount = traffic.amount;
		amount++;
		// Clamped to the range 1..5, so at 5 the count stays 5. The same value goes to both
		// spawner fields and is shown in camheightLabel.
		amount = amount >= 5 ? 5 : amount;
		traffic.amount = amount;
		traffic.totalAmountOfCars = amount;
		camheightLabel.text = traffic.amount.ToString();
	}

	public void onDecreaseTraffic() {
		int amount = traffic.amount;
		amount--;
		// Never drops below 1; at 1 the count stays 1.
		amount = amount <= 1 ? 1 : amount;
		traffic.amount = amount;
		traffic.totalAmountOfCars = amount;
		camheightLabel.text = traffic.amount.ToString();
	}

	public SteeringWheel steeringWheel;
	public GameObject leftSteerBtn;
	public GameObject rightSteerBtn;

	/// <summary>
	/// Seconds since the current car was stopped, or since its last challan or warning.
	/// </summary>
	float carStoppedTime = 0;

	/// <summary>
	/// Set by the challan and warning handlers to block the auto-release. Start and the
	/// auto-release clear it.
	/// </summary>
	public bool isInsideRedSpot = false;

	[HideInInspector]
	public TSSimpleCar trafficCar;

	/// <summary>
	/// The car currently held. It is released by the go button, the auto-release, or a new stop.
	/// </summary>
	TSSimpleCar lastStoppedTrafficCar;

	bool isOnPressStopButtonObjectiveShown = false;
	bool isOnExitCarTutorialShown = false;
}

// One level's scene, built in code from the real scripts as a Unity scene would hold them (the
// host's part: Unity loads scenes from files, which this project does not have). Missing art is
// left out.
using UnityEngine;

/// <summary>
/// Build fills these fields, and Program then reads the game state, the HUD timer and the car's
/// position from them each second.
/// </summary>
public class LevelScene
{
	public GameManager game;
	public LevelHandler level;
	public HUDMenuEventListner hud;
	public DriverManager driverManager;
	public WheelControllerGenericNew car;
	public Rigidbody carBody;
	public GameObject camera;
	public GameObject checkpoint;
	public GameObject finish;
	public TSSimpleCar trafficCar;

	/// <summary>
	/// The tag matters to scripts that look objects up by it, such as "Hud" for PoliceDetector and
	/// "Police" for its trigger; a null parent leaves the object at the scene root.
	/// </summary>
	public static GameObject Add(string name, Transform parent = null, string tag = "Untagged")
	{
		GameObject g = new GameObject(name) { tag = tag };
		g.transform.parent = parent;
		return g;
	}

	/// <summary>
	/// Returns the new component rather than the object, so callers can set its fields at once and
	/// still reach it through gameObject.
	/// </summary>
	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Add(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Returns the same object so the call can wrap Add, e.g. At(Add("RunTarget1"), 0, 0, 60) puts
	/// the second run target straight ahead at z 60.
	/// </summary>
	public static GameObject At(GameObject g, float x, float y, float z)
	{
		g.transform.position = new Vector3(x, y, z);
		return g;
	}

	/// <summary>
	/// Trigger boxes only report overlaps (checkpoint, finish, detectors), while solid ones act as
	/// bodies in collisions.
	/// </summary>
	public static BoxCollider Box(GameObject g, Vector3 size, bool isTrigger)
	{
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.size = size;
		box.isTrigger = isTrigger;
		return box;
	}

	/// <summary>Clears the engine and builds the level: the player's car at the origin facing +z, the checkpoint at z 100 and the finish at z 300.</summary>
	public static LevelScene Build()
	{
		Engine.Reset();
		LevelScene scene = new LevelScene();
		// Set to GAMEPLAY here because Program's frame loop runs only while the state stays
		// GAMEPLAY.
		scene.game = Add<GameManager>("GameManager");
		scene.game.gameState = GameManager.GameState.GAMEPLAY;
		Add<SoundManager>("SoundManager");

		// Tagged "Hud" because PoliceDetector finds the HUD with FindWithTag("Hud").
		GameObject hudObject = Add("HUD", null, "Hud");
		Transform ui = hudObject.transform;
		HUDMenuEventListner hud = scene.hud = hudObject.AddComponent<HUDMenuEventListner>();
		(hud.joystick = Add("Joystick", ui)).SetActive(false);
		hud.rpmSprite = Add<UISprite>("RpmSprite", ui);
		hud.boostSprite = Add<UISprite>("BoostSprite", ui);
		hud.timerLabel = Add<UILabel>("TimerLabel", ui);
		hud.camheightLabel = Add<UILabel>("TrafficLabel", ui);
		hud.respawnBtn = Add("RespawnButton", ui);
		hud.alertSprite = Add("AlertSprite", ui);
		hud.leftRespawnBtn = Add<TweenScale>("LeftRespawnButton", ui).gameObject;
		hud.boostBtn = Add<TweenScale>("BoostButton", ui).gameObject;
		hud.tutorialPanel = Add("TutorialPanel", ui);
		Add<UILabel>("tutorialLabel", hud.tutorialPanel.transform);
		hud.tutorialPanel.SetActive(false);
		hud.enterCarBtn = Add("EnterCarButton", ui);
		hud.exitCarBtn = Add("ExitCarButton", ui);
		hud.challanBtn = Add("ChallanButton", ui);
		hud.issueWarningBtn = Add("WarningButton", ui);
		hud.btnCarStop = Add("StopCarButton", ui);
		hud.arrestBtn = Add("ArrestButton", ui);
		hud.btnCarGo = Add("GoCarButton", ui);
		hud.boostArrowIndicator = Add("BoostArrow", ui);
		hud.respawnArrowIndicator = Add("RespawnArrow", ui);
		hud.steeringWheel = Add<SteeringWheel>("SteeringWheel", ui);
		hud.leftSteerBtn = Add("LeftButton", ui);
		hud.rightSteerBtn = Add("RightButton", ui);
		// Tagged "Police" so a driver's PoliceDetector reacts to it; its Rigidbody lets its
		// collider raise trigger events with the detector, which has none; gravity is off since
		// the scene has no ground; it stays inactive until EXITCAR places it 2 m left of the
		// police car and activates it.
		GameObject police = Add("PoliceOnFoot", null, "Police");
		hud.playermanager = police.AddComponent<playerManager>();
		police.AddComponent<Rigidbody>().useGravity = false;
		Box(police, Vector3.one, false);
		police.SetActive(false);
		hud.DisablePoliceOptions();
		// Starts with the arrest button off; PoliceDetector turns it on when the police on foot
		// reaches a running driver.
		hud.ArrestButton(false);

		GameControlManager controls = Add<GameControlManager>("GameControlManager");
		controls.steering = hud.steeringWheel.gameObject;
		controls.buttons = new[] { hud.leftSteerBtn, hud.rightSteerBtn };

		scene.level = Add<LevelHandler>("LevelHandler");
		DriverManager drivers = scene.driverManager = Add<DriverManager>("DriverManager");
		drivers.drivers = new DriverAnimationController[3];
		drivers.target = new Transform[3];
		// Three drivers, each with a run target at z 60: i = 0, 1, 2 gives x = -20, 0 and 20;
		// every driver and target starts inactive.
		for (int i = 0; i < 3; i++) {
			DriverAnimationController driver = drivers.drivers[i] = Add<DriverAnimationController>("Driver" + i);
			driver.gameObject.AddComponent<NavMeshAgent>();
			driver.gun = Add("Gun", driver.transform);
			driver.policeDetector = Add<PoliceDetector>("PoliceDetector", driver.transform);
			// A 2 m trigger cube around the driver; PoliceDetector turns itself off after its
			// first hit by the police.
			Box(driver.policeDetector.gameObject, new Vector3(2, 2, 2), true);
			driver.policeDetector.gameObject.SetActive(false);
			driver.gameObject.SetActive(false);
			drivers.target[i] = At(Add("RunTarget" + i), -20 + 20 * i, 0, 60).transform;
			drivers.target[i].gameObject.SetActive(false);
		}

		GameObject carObject = Add("PoliceCar", null, "Player2");
		scene.carBody = carObject.AddComponent<Rigidbody>();
		scene.carBody.useGravity = false;
		// Gravity is off as there is no road collider; the body box is the same size as the
		// traffic car's.
		scene.carBody.mass = 1500f;
		Box(carObject, new Vector3(2, 1.5f, 4.5f), false);
		carObject.AddComponent<VehicleControl>();
		Add<MeshRenderer>("Body", carObject.transform);
		WheelControllerGenericNew car = scene.car = carObject.AddComponent<WheelControllerGenericNew>();
		car.arrow = Add("DirectionArrow", carObject.transform);
		car.fireworks = Engine.Prefab("Fireworks");
		car.explosion = Engine.Prefab("Explosion");
		carObject.AddComponent<VehicleStats>();
		CarBlast blast = carObject.AddComponent<CarBlast>();
		blast.explosion = car.explosion;
		// Must start disabled: enabling CarBlast runs its OnEnable, which spawns the explosion and
		// fails the level after 1 s.
		blast.enabled = false;
		GameObject front = Add("FrontSide", carObject.transform);
		front.transform.localPosition = new Vector3(0, 0, 5);
		// Centred 5 m ahead with a depth of 6, this trigger runs from 2 m to 8 m in front of the
		// car's centre, overlapping the 2.25 m half-length of the body by 0.25 m.
		Box(front, new Vector3(3, 2, 6), true);
		front.AddComponent<FrontSideCollision>();
		Box(Add<PlayerDetection>("CarZone", carObject.transform).gameObject, new Vector3(6, 4, 8), true);

		// The position (0, 3, -8) equals SmoothFollow's default distance of 8 and height of 3
		// behind a car at the origin facing +z, so the first frame needs no catching up; the
		// "MainCamera" tag lets Camera.main find it, as TSSimpleCar's respawn does.
		scene.camera = At(Add("MainCamera", null, "MainCamera"), 0, 3, -8);
		scene.camera.AddComponent<Camera>();
		scene.camera.AddComponent<SmoothFollow>().target = carObject.transform;
		scene.camera.AddComponent<VehicleCamera>().target = carObject.transform;
		scene.camera.AddComponent<MotionBlur>().enabled = false;

		scene.checkpoint = At(Add("RespawnTrigger"), 0, 0, 100);
		// Both gates are 12 m wide and 4 m high across the lane, at z 100 and z 300.
		Box(scene.checkpoint, new Vector3(12, 4, 1), true);
		scene.finish = At(Add("LevelCompleteTrigger"), 0, 0, 300);
		Box(scene.finish, new Vector3(12, 4, 2), true);

		GameObject container = Add("TrafficCarsContainer");
		hud.traffic = container.AddComponent<TSTrafficSpawner>();
		// As a child of the spawner's container, this car counts among the spawner's cars; it
		// starts 6 m to the right of the police car's lane and 40 m ahead.
		scene.trafficCar = Add<TSSimpleCar>("TrafficCar", container.transform);
		scene.trafficCar.transform.position = new Vector3(6, 0, 40);
		scene.trafficCar.gameObject.AddComponent<TSTrafficAI>();
		Box(scene.trafficCar.gameObject, new Vector3(2, 1.5f, 4.5f), false);
		return scene;
	}

	/// <summary>As NGUI's button message calls a HUD method on its press or click.</summary>
	public void Press(string method, object value = null)
	{
		// Unity's SendMessage calls the named method on each component of the HUD object, e.g.
		// Press("onPressAccelerateForward", true) holds the accelerate button.
		hud.gameObject.SendMessage(method, value);
	}
}

using UnityEngine;

/// <summary>
/// The level's state, action and chased car. A new state is handed to the driver on foot and the
/// HUD; at start, a chase level asks the player's ChaseCarFinder for its car.
/// </summary>
public class LevelHandler : SingeltonBase<LevelHandler> {

	public enum VehicleType { CarGreyMercedes, CarRedSports, CarBlueVan }
	public enum LevelState { STOPCAR, DRIVEROUTOFCAR, PERFORMCHALLAN, ISSUEWARNING, LETGOCAR, ARRESTED, ENEMYDESTROYED, ENTERCAR, EXITCAR }
	public enum ActionTypes { Challan, Dialogue, Fire, Punch, Run, HandsUp }

	public static bool isToChaseSpecificCar;
	public static float thiefCarHealth = 100f;

	/// <summary>Set per level in the scene.</summary>
	public ActionTypes actionType;
	/// <summary>Set per level in the scene: the car a chase level asks the player's ChaseCarFinder for.</summary>
	public VehicleType chasedVehicleType;
	public LevelState levelState;
	ChaseCarFinder chaseCarFinder;

	void Start() {
		chaseCarFinder = FindObjectOfType<WheelControllerGenericNew>().GetComponent<ChaseCarFinder>();
		if (chaseCarFinder) {
			chaseCarFinder.ChaseCarSelector(chasedVehicleType);
		}
	}

	/// <summary>Once the finder has found the level's car, the chase starts.</summary>
	void Update() {
		if (isToChaseSpecificCar && chaseCarFinder) {
			isToChaseSpecificCar = false;
			chaseCarFinder.ChaseCar();
		}
	}

	public ActionTypes GetCurrentActionState() {
		return actionType;
	}

	public void HideDriver() {
		FindObjectOfType<DriverManager>().HideDriver();
	}

	public void EnableJoyStick(bool enable) {
		FindObjectOfType<HUDMenuEventListner>().joystick.SetActive(enable);
	}

	public void SetCurrentLevelState(LevelState state) {
		levelState = state;
		DriverManager driverManager = FindObjectOfType<DriverManager>();
		HUDMenuEventListner hud = FindObjectOfType<HUDMenuEventListner>();
		switch (state) {
		case LevelState.STOPCAR:
			Transform trafficCar = hud.trafficCar.transform;
			driverManager.ShowDriver(trafficCar.position + trafficCar.right * 2f, FindObjectOfType<WheelControllerGenericNew>().transform);
			break;
		case LevelState.DRIVEROUTOFCAR:
			hud.EnablePoliceOptions(true, true);
			hud.EnableGoCarButton(true);
			break;
		case LevelState.PERFORMCHALLAN:
		case LevelState.ISSUEWARNING:
			hud.DisablePoliceOptions();
			driverManager.Action();
			break;
		case LevelState.LETGOCAR:
			driverManager.LetGoDriver();
			hud.DisablePoliceOptions();
			break;
		case LevelState.ARRESTED:
			WheelControllerGenericNew.isLevelFinished = true;
			FindObjectOfType<WheelControllerGenericNew>().levelCompleted(1f);
			break;
		case LevelState.ENEMYDESTROYED:
			WheelControllerGenericNew.isLevelFinished = true;
			// Completes 5 s on, after the wreck is hidden (4 s): the player's car, which hides it,
			// is removed at completion.
			FindObjectOfType<WheelControllerGenericNew>().levelCompleted(3f);
			break;
		case LevelState.EXITCAR:
			// The police on foot gets out beside the police car; the joystick plug-in walks it.
			Transform policeCar = FindObjectOfType<WheelControllerGenericNew>().transform;
			hud.playermanager.transform.position = policeCar.position - policeCar.right * 2f;
			hud.playermanager.gameObject.SetActive(true);
			EnableJoyStick(true);
			break;
		case LevelState.ENTERCAR:
			hud.playermanager.gameObject.SetActive(false);
			EnableJoyStick(false);
			break;
		}
	}
}

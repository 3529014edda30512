// Stand-in for the race system's statistics, level settings and camera and HUD data that the
// project does not hold.
using System.Linq;
using UnityEngine;

public class IRDSStatistics : MonoBehaviour
{
	public static IRDSStatistics instance;
	/// <summary>The car the camera watches.</summary>
	public static IRDSCarControllerAI GN;
	public static float fT;
	public static bool canRace;

	void Awake() { instance = this; }

	public static IRDSCarControllerAI GetCurrentCar() { return GN; }

	public static void SetCanRace(bool value) { canRace = value; }

	/// <summary>The scene's cars ordered by progress along the waypoints, leader first.</summary>
	public IRDSCarControllerAI[] GetAllDrivers()
	{
		IRDSCarControllerAI[] drivers = FindObjectsOfType(typeof(IRDSCarControllerAI)) as IRDSCarControllerAI[];
		return drivers.OrderByDescending(Progress).ToArray();
	}

	/// <summary>1-based place of the watched car.</summary>
	public int GetCurrentCarPosition() { return System.Array.IndexOf(GetAllDrivers(), GN) + 1; }

	static float Progress(IRDSCarControllerAI car)
	{
		int i = car.GetCurrentWaypointS();
		Transform next = IRDSWPManager.Gs[(i + 1) % IRDSWPManager.Gs.Count];
		Vector3 along = next.position - IRDSWPManager.Gs[i].position;
		return i + (along.sqrMagnitude > 0 ? Vector3.Dot(car.transform.position - IRDSWPManager.Gs[i].position, along) / along.sqrMagnitude : 0);
	}
}

public class IRDSLevelLoadVariables : MonoBehaviour
{
	public float initialViewSpeed = 50f;
	public string preferredCameraView = "";
}

public class IRDSCameraPosition : MonoBehaviour
{
	/// <summary>Height, height damping, distance and rotation damping of this view.</summary>
	public float A = 2f, a = 3f, b = 6f, B = 3f;
	public Vector3 distanceSides = Vector3.zero;
	public float sidesDamping = 5f;
	public float fieldOfView = 60f, minFieldOfView = 55f, maxFieldOfView = 70f;
	public float fieldOfViewChangeSpeedMultiplier = 1f;
	public bool getRotationFromWaypoints;
}

public class IRDSObjectDepthPointFinder : MonoBehaviour { }

[System.Serializable]
public class IRDSCarHUDSettings
{
	public float proportionalSize;
	public float dialRpmWidth, dialRpmHeight, dialAcceloWidth, dialAcceloHeight, dialTurboWidth, dialTurboHeight;
	public float dialSpeedoWidth, dialSpeedoHeight, dialFuelWidth, dialFuelHeight, dialFuelGaugeWidth, dialFuelGaugeHeight;
	public float rpmBarDialscreenWidth, rpmBarDialscreenHeight, rpmGaugeDialscreenWidth, rpmGaugeDialscreenHeight;
	public float turboGaugeDialscreenWidth, turboGaugeDialscreenHeight, speedGaugeDialscreenWidth, speedGaugeDialscreenHeight;
	public float fuelBarDialscreenWidth, fuelBarDialscreenHeight, fuelGaugeDialscreenWidth, fuelGaugeDialscreenHeight;
	public Texture tireTexture;
	public float tireSize = 1f;
	public float tireScreenWidth, tireScreenHeight;
	public float gearScreenWidth, gearScreenHeight, digitalSpeedScreenWidth, digitalSpeedScreenHeight;
}

[System.Serializable]
public class IRDSControlAsigment { }

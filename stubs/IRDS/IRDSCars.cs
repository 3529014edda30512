// Stand-in for the race system's car parts that the project does not hold: the car's inputs, its
// AI with the waypoints it follows, and the waypoint manager.
using System.Collections.Generic;
using UnityEngine;

public class IRDSCarControllInput : MonoBehaviour
{
	/// <summary>Marks a player-driven car.</summary>
	public bool aB;

	public Rigidbody body { get { return GetComponent<Rigidbody>(); } }

	public bool GetCarPilot() { return aB; }

	public bool GetDrivetrain() { return body != null; }
}

public class IRDSNavigateTWaypoints
{
	public bool onPits;

	public List<Transform> waypoints { get { return IRDSWPManager.Gs; } }
}

public class IRDSCarControllerAI : MonoBehaviour
{
	public List<IRDSObstacle> obstacleVars = new List<IRDSObstacle>();
	public bool isExternalCarPhysics;
	readonly IRDSNavigateTWaypoints navigation = new IRDSNavigateTWaypoints();

	public bool IsPlayer { get { return GetCarInputs().aB; } }

	public IRDSCarControllInput GetCarInputs() { return GetComponent<IRDSCarControllInput>(); }

	public IRDSNavigateTWaypoints GetNavigateTWaypoints() { return navigation; }

	/// <summary>The index of the waypoint nearest the car in the list it follows (the pit lane while on pits).</summary>
	public int GetCurrentWaypointS()
	{
		List<Transform> points = navigation.onPits ? IRDSWPManager.GU : IRDSWPManager.Gs;
		int nearest = 0;
		for (int i = 1; i < points.Count; i++) {
			if (Vector3.Distance(points[i].position, transform.position) < Vector3.Distance(points[nearest].position, transform.position)) {
				nearest = i;
			}
		}
		return nearest;
	}
}

public class IRDSWPManager : MonoBehaviour
{
	public static List<Transform> Gs;
	public static List<Transform> GU;
	public Transform pitLane;

	/// <summary>The track's waypoints are its children in order; the pit lane's are the children of pitLane.</summary>
	void Awake()
	{
		Gs = Children(transform);
		GU = pitLane ? Children(pitLane) : new List<Transform>();
	}

	List<Transform> Children(Transform parent)
	{
		List<Transform> points = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++) {
			if (parent.GetChild(i) != pitLane) {
				points.Add(parent.GetChild(i));
			}
		}
		return points;
	}
}

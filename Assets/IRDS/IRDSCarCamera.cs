/*
 * Follows one car from a list of cars with a damped chase camera, cycling through cars and through
 * each car's camera position slots. Start gathers the cars, builds a grid of camera positions per
 * car and then either starts a pre-race overview or records the time the race view begins. In the
 * overview, a rigid-body dummy is flown along the waypoints. FixedUpdate assigns the first target
 * once the overview ends and updates a speed-based damping multiplier. LateUpdateCall moves the
 * camera in road, fixed-slot, sides or chase mode, and runs from LateUpdate or FixedUpdate
 * depending on runCameraInFixedUpdate. Target and view changes share targetIndex and viewIndex
 * into the same grid, and each one briefly mutes the audio listener.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Serialization;

public class IRDSCarCamera : MonoBehaviour
{
    /// <summary>
    /// Static, so it is shared by every instance. While true, the overview coroutine runs and
    /// LateUpdateCall moves the camera even if freeCamera is set. It is cleared by any key press,
    /// or when no waypoints exist.
    /// </summary>
    public static bool initialView = true;

    [FormerlySerializedAs("E")]
    public float height = 1F;
    [FormerlySerializedAs("e")]
    public float heightDamping = 3F;
    [FormerlySerializedAs("F")]
    public float rotationDamping = 3F;
    [FormerlySerializedAs("f")]
    public float distance = 4F;
    public LayerMask G = -1;
    /// <summary>
    /// Target velocity smoothed across frames with its vertical part zeroed; kept between calls so
    /// each Lerp starts from the previous result.
    /// </summary>
    Vector3 dampedVelocity = Vector3.zero;
    Vector3 newVelocity = Vector3.zero;
    /// <summary>
    /// Holds only cars that have a drivetrain or whose AI uses external physics. The list order
    /// defines targetIndex and the rows of cameraViews, so initializeViews must run after any
    /// change to it.
    /// </summary>
    List<IRDSCarControllInput> cars = new List<IRDSCarControllInput>();
    /// <summary>
    /// Children of the object named RoadCamera_Pos, excluding that object; stays null when it is
    /// absent, which makes NavigateToRoadpoints do nothing.
    /// </summary>
    List<Transform> roadPoints;
    [FormerlySerializedAs("c")]
    public Transform target;
    /// <summary>
    /// The inspector target captured in Start, or else the player car or first car found there;
    /// FixedUpdate uses it for the first real target.
    /// </summary>
    private Transform startTarget;
    public Transform d;
    [FormerlySerializedAs("g")]
    public bool roadCameraActive = false;
    /// <summary>
    /// Row of cameraViews and index into cars for the followed car.
    /// </summary>
    private int targetIndex = 0;
    /// <summary>
    /// Shared index: during the overview it is the waypoint the dummy heads for, in road mode it is
    /// the nearest road point.
    /// </summary>
    private int pointIndex = 0;
    /// <summary>
    /// Road point the camera last cut to; NavigateToRoadpoints only moves the camera when the
    /// nearest point differs from this.
    /// </summary>
    private int lastPointIndex = 0;
    Vector3 waypointOffset = new Vector3(0, 0, 0);
    private GameObject dummyTarget;
    Vector3 overviewStart;
    private Vector3 overviewVelocity;
    /// <summary>
    /// Set once FixedUpdate has assigned the start target; also makes LateUpdateCall pick a new car
    /// when the target is destroyed.
    /// </summary>
    private bool targetAssigned = false;
    [FormerlySerializedAs("N")]
    public GUIText initialViewText;
    private IRDSLevelLoadVariables levelVariables;
    private int viewIndex = 0;
    /// <summary>
    /// One row per car in cars order and one column per camera position child. The width is the
    /// largest child count, so shorter rows end in null slots.
    /// </summary>
    private IRDSCameraPosition[,] cameraViews;
    /// <summary>
    /// Parallel to cars; entries stay null for cars without a depth point finder child.
    /// </summary>
    private Transform[] depthPoints;

    // Free Camera
    public float delayStartTime = 0f;
    /// <summary>
    /// Time the race view began; FixedUpdate turns freeCamera off delayStartTime seconds after this
    /// unless forceFreeCamera is set.
    /// </summary>
    private float lastDelayTime = 0f;
    public bool freeCamera = false;
    public bool forceFreeCamera = false;
    public bool isColliding = false;
    /// <summary>
    /// Seconds of consecutive blocked linecasts; reset to zero on the first clear line.
    /// </summary>
    private float hitTime = 0;
	/// <summary>
	/// Set after the non-road branch has snapped the target back to the current view slot, and
	/// cleared after the road branch swaps to the car transform, so each swap happens once per mode
	/// change.
	/// </summary>
	private bool wasOnRoadMode = false;

    // Overrides
    public bool overrideRotation = false;
    public bool overrideLookAt = false;
    public bool overridePosition = false;
    public bool overrideFieldOfView = false;
    public bool overrideCollisionCorrection = false;

    // Sides
    public float sidesDamping = 5f;

    // Field of View
    public int zoomFactorMin = 5;
    public int zoomFactorMax = 25;
    public int zoomingDistance = 100;

    // Initial race view
    public float initialViewSpeed = 50f;

    public static void SetInitialView(bool flag)
    {
        initialView = flag;
    }
    public static bool GetInitialView()
    {
        return initialView;
    }

    private string[] viewNames = new string[] { "Driver", "ExteriorViewFar", "ExteriorViewNear", "FrontBumper", "Hood", "InteriorMiddle", "Roof", "WheelLeft", "WheelRight" };

    // Get the car the camera is taking information from
    public Transform GetTarget()
    {
        return target;
    }

    /// <summary>
    /// Switches LateUpdateCall into road mode, where the camera cuts between fixed trackside points
    /// and zooms onto the car.
    /// </summary>
    public void ActivateRoadCamera()
    {
        StartCoroutine(AudioTempAtenuation(0.1f));
        // No point is last used yet, so the first frame cuts to the nearest one.
        lastPointIndex = -1;
        roadCameraActive = true;
    }

    public void DeactivateRoadCamera()
    {
        StartCoroutine(AudioTempAtenuation(0.1f));
        roadCameraActive = false;
    }

    /// <summary>
    /// Sets the listener volume to zero, waits the given seconds, then raises it by 0.01 per frame
    /// until it reaches 1, about 100 frames. Overlapping runs each add their step, so the fade
    /// finishes sooner.
    /// </summary>
    private IEnumerator AudioTempAtenuation(float time)
    {
        AudioListener.volume = 0;
        yield return new WaitForSeconds(time);
        while (AudioListener.volume < 1)
        {
            AudioListener.volume += 0.01f;
            yield return null;
        }
    }

    private Camera myCamera;
    /// <summary>
    /// Zero means the normal chase placement; a non-zero value is the camera offset in the target's
    /// local space used by sides mode, copied from the view slot by changeView().
    /// </summary>
    public Vector3 distanceSides = Vector3.zero;

    /// <summary>
    /// Invoked after the three changeTarget methods and ChangeToPlayerCar pick a car; changeView
    /// does not invoke it.
    /// </summary>
    public OnTargetChanged onTargetChanged;

    /// <summary>
    /// Uses the same filter as Start and ignores duplicates. The grid is rebuilt even when the car
    /// was not added.
    /// </summary>
    public void AddOpponent(IRDSCarControllInput newOpp)
    {
        IRDSCarControllerAI ai = newOpp.GetComponent<IRDSCarControllerAI>();

        if(newOpp.GetDrivetrain() || (ai != null && ai.isExternalCarPhysics))
        {
            if (!cars.Contains(newOpp))
            {
                cars.Add(newOpp);
            }
        }

        initializeViews();
    }

    public bool RemoveOpponent(IRDSCarControllInput Opp)
    {
        // Removing shifts later rows, so targetIndex is recomputed from the target's root object.
        // With no target, the next car is picked instead.
        bool removed = cars.Remove(Opp);
        initializeViews();
        if (target == null)
            changeTarget();
        else {
            this.targetIndex = FindTargetIndex ();
        }
        return removed;
    }

    public float GetHeight()
    {
        return height;
    }

    public void SetHeight(float val)
    {
        height = val;
    }

    public float GetHeightDamping()
    {
        return heightDamping;
    }

    public void SetHeightDamping(float val)
    {
        heightDamping = val;
    }

    public float GetRotationDamping()
    {
        return rotationDamping;
    }

    public void SetRotationDamping(float val)
    {
        rotationDamping = val;
    }

    public float GetDistance()
    {
        return distance;
    }

    public void SetDistance(float val)
    {
        distance = val;
    }

    /// <summary>
    /// Walks forward from the slot after targetIndex, wrapping, for at most cars.Count steps, and
    /// stops at the first car with a pilot or a player AI. With 4 cars and targetIndex 2, it checks
    /// 3, 0, 1, then 2. If none match, targetIndex ends where it started and nothing else changes.
    /// </summary>
    public void ChangeToPlayerCar()
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0)
        {
            int instCount = 0;
            for (instCount = 0; instCount < cars.Count; instCount++)
            {
                if (targetIndex < cars.Count - 1)
                {
                    targetIndex = targetIndex + 1;
                }
                else
                {
                    targetIndex = 0;
                }
				IRDSCarControllerAI ai = cars[targetIndex].GetComponent<IRDSCarControllerAI>();

                if (cars[targetIndex].GetCarPilot() || (ai != null && ai.IsPlayer))
                {
                    // If this car has no position in the current column, changeView moves to its
                    // next filled column before the settings are read.
                    if (!cameraViews[targetIndex, viewIndex])
                    {
                        changeView();
                    }

                    height = cameraViews[targetIndex, viewIndex].A;
                    heightDamping = cameraViews[targetIndex, viewIndex].a;
                    distance = cameraViews[targetIndex, viewIndex].b;
                    rotationDamping = cameraViews[targetIndex, viewIndex].B;

                    // In road mode the camera looks at this car's AI transform rather than a view
                    // slot.
                    IRDSStatistics.GN = cars[targetIndex].GetComponent<IRDSCarControllerAI>();
                    if (!roadCameraActive)
                        target = cameraViews[targetIndex, viewIndex].transform;
                    else
                        target = IRDSStatistics.GN.transform;

                    // Taken from the root because view slots are child transforms; LateUpdateCall
                    // moves nothing while it is null.
                    targetRigidbody = target.root.GetComponent<Rigidbody>();
                    if(onTargetChanged != null)
                        onTargetChanged();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Same wrapping walk as ChangeToPlayerCar, but matches the instance ID of the car's input
    /// component. With no match, targetIndex returns to its start and the target is unchanged.
    /// </summary>
    public void changeTarget(int instanceID)
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0)
        {
            int instCount = 0;
            for (instCount = 0; instCount < cars.Count; instCount++)
            {
                if (targetIndex < cars.Count - 1)
                {
                    targetIndex = targetIndex + 1;
                }
                else
                {
                    targetIndex = 0;
                }

                if (cars[targetIndex].GetInstanceID() == instanceID)
                {
                    if (!cameraViews[targetIndex, viewIndex])
                    {
                        changeView();
                    }

                    height = cameraViews[targetIndex, viewIndex].A;
                    heightDamping = cameraViews[targetIndex, viewIndex].a;
                    distance = cameraViews[targetIndex, viewIndex].b;
                    rotationDamping = cameraViews[targetIndex, viewIndex].B;

                    IRDSStatistics.GN = cars[targetIndex].GetComponent<IRDSCarControllerAI>();
                    if (!roadCameraActive)
                        target = cameraViews[targetIndex, viewIndex].transform;
                    else
                        target = IRDSStatistics.GN.transform;

                    targetRigidbody = target.root.GetComponent<Rigidbody>();
                    if(onTargetChanged != null)
                        onTargetChanged();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Uses the value from GetCurrentCarPosition directly as an index into the drivers array,
    /// wrapping to 0 past the end. Without a statistics instance or cars, it falls back to the
    /// plain cycling changeTarget.
    /// </summary>
    public void changeTargetbyPosition()
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0 && IRDSStatistics.instance != null)
        {
			int currentPos = IRDSStatistics.instance.GetCurrentCarPosition();
            if (currentPos > IRDSStatistics.instance.GetAllDrivers().Length - 1)
                currentPos = 0;

            changeTarget(IRDSStatistics.instance.GetAllDrivers()[currentPos].GetCarInputs().GetInstanceID());
        }
        else
            changeTarget();
    }

    public void changeTargetbyPositionBackwards()
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0)
        {
            IRDSStatistics statistics = FindObjectOfType(typeof(IRDSStatistics)) as IRDSStatistics;

            // Steps two below the current position value and wraps to the last driver when
            // negative. A value of 3 gives index 1, and a value of 1 gives the last driver.
            int previous = statistics.GetCurrentCarPosition() - 2;
            if (previous < 0)
                previous = statistics.GetAllDrivers().Length - 1;

            changeTarget(statistics.GetAllDrivers()[previous].GetCarInputs().GetInstanceID());
        }
    }

    /// <summary>
    /// Advances one row with wrap-around; with 3 cars, index 2 becomes 0.
    /// </summary>
    public void changeTarget()
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0)
        {
            if (targetIndex < cars.Count - 1)
            {
                targetIndex = targetIndex + 1;
            }
            else
            {
                targetIndex = 0;
            }
            if (!cameraViews[targetIndex, viewIndex])
            {
                changeView();
            }

            height = cameraViews[targetIndex, viewIndex].A;
            heightDamping = cameraViews[targetIndex, viewIndex].a;
            distance = cameraViews[targetIndex, viewIndex].b;
            rotationDamping = cameraViews[targetIndex, viewIndex].B;

            IRDSStatistics.GN = cars[targetIndex].GetComponent<IRDSCarControllerAI>();

            if (!roadCameraActive)
                target = cameraViews[targetIndex, viewIndex].transform;
            else
                target = IRDSStatistics.GN.transform;

            targetRigidbody = target.root.GetComponent<Rigidbody>();
            if(onTargetChanged != null)
                onTargetChanged();
        }
    }

    /// <summary>
    /// GetComponentsInChildren returns the parent itself first, so the loop starts at 1 to keep
    /// only the child points.
    /// </summary>
    private void getRoadPoints()
    {
        if (GameObject.Find("RoadCamera_Pos"))
        {
            Transform[] temp = GameObject.Find("RoadCamera_Pos").GetComponentsInChildren<Transform>();
            roadPoints = new List<Transform>();
            for (int i = 1; i < temp.Length; i++)
            {
                roadPoints.Add(temp[i].transform);
            }
        }
    }

    /// <summary>
    /// Picks the road point nearest the target, measured in the target's local space, so target
    /// scale affects the distance. The camera only jumps and the audio only dips when the nearest
    /// point changes. It needs a non-null target, which LateUpdateCall checks first.
    /// </summary>
    private void NavigateToRoadpoints()
    {
        if (roadPoints == null)
            return;

        float dist = 0f;
        float closestDist = Mathf.Infinity;
        for (int i = 0; i < roadPoints.Count; i++)
        {
            dist = target.InverseTransformPoint(roadPoints[i].position).magnitude;

            if (dist < closestDist)
            {
                closestDist = dist;
                this.pointIndex = i;
            }
        }
        if (this.lastPointIndex != this.pointIndex)
        {
            StartCoroutine(AudioTempAtenuation(0.1f));
            transform.position = roadPoints[pointIndex].position;
        }
        this.lastPointIndex = pointIndex;
    }

    /// <summary>
    /// Clears the car list and the target state, then reruns Start so the cars, grid, road points
    /// and overview are set up from the current scene again.
    /// </summary>
    public void Initialize()
    {
        this.pointIndex = 0;
        cars.Clear();
        this.roadCameraActive = false;
        this.wasOnRoadMode = false;
        this.targetAssigned = false;
        this.targetIndex = 0;
        this.lastPointIndex = 0;
        this.target = null;
        Start();
    }
	
    void Start()
    {
        myCamera = GetComponent<Camera>();
        if (FindObjectOfType(typeof(IRDSLevelLoadVariables)))
        {
            levelVariables = FindObjectOfType(typeof(IRDSLevelLoadVariables)) as IRDSLevelLoadVariables;
        }

        // An inspector-assigned target takes priority over the player search below.
        startTarget = target;

        if (levelVariables)
        {
            initialViewSpeed = levelVariables.initialViewSpeed;
        }

        foreach (IRDSCarControllInput mp in FindObjectsOfType(typeof(IRDSCarControllInput)) as IRDSCarControllInput[])
        {
            IRDSCarControllerAI ai = mp.GetComponent<IRDSCarControllerAI>();
            if (mp.GetDrivetrain() || (ai != null && ai.isExternalCarPhysics))
            {
                if (!cars.Contains(mp))
                {
                    cars.Add(mp);
                }
            }
        }
        // The loop keeps the last matching car, so with two player cars the later one in the list
        // becomes the start target.
        if (!startTarget)
        {
            int instCount = 0;

            foreach (IRDSCarControllInput car in cars)
            {
                IRDSCarControllerAI ai = car.GetComponent<IRDSCarControllerAI>();
                if (car.GetComponent<IRDSCarControllInput>().aB || (ai != null && ai.IsPlayer))
                {
                    startTarget = car.transform;
                    targetIndex = instCount;
                }
                instCount++;
            }

            if (!startTarget) // Fail safe
            {
                if (cars.Count > 0)
                    startTarget = cars[0].transform;
            }
        }
        // Filled in cars order so the index matches targetIndex.
        if (cars.Count > 0)
        {
            int instCount = 0;
            depthPoints = new Transform[cars.Count];
            foreach (IRDSCarControllInput car in cars)
            {
                if (car.transform.GetComponentInChildren<IRDSObjectDepthPointFinder>())
                {
                    depthPoints[instCount] = car.GetComponentInChildren<IRDSObjectDepthPointFinder>().transform;
                }
                instCount++;
            }
        }
        initializeViews();
        getRoadPoints();

        // Race overview before the start
        if (initialView)
        {
            // Create the dummy target for the race overview
            if (dummyTarget == null)
            {
                dummyTarget = new GameObject();
                dummyTarget.AddComponent<Rigidbody>();
            }
            
            dummyTarget.GetComponent<Rigidbody>().useGravity = false;
            dummyTarget.name = "DummyCamTarget";

            // The overview only takes over the target when waypoints exist; otherwise the
            // coroutine below ends it on its first step.
            if (IRDSWPManager.Gs != null)
            {
                dummyTarget.transform.position = IRDSWPManager.Gs[0].position;
                target = dummyTarget.transform;
                overviewStart = Vector3.zero;
                overviewVelocity = Vector3.Slerp(overviewStart, target.InverseTransformPoint(IRDSWPManager.Gs[this.pointIndex].position), Time.deltaTime) * 50f;
                targetRigidbody = target.root.GetComponent<Rigidbody>();
            }
        }

        if (initialViewText != null)
        {
            // Hide the gui object of the initial view
            initialViewText.enabled = false;
        }

        // Without an overview, the free camera delay counts from now; otherwise it counts from the
        // key press that ends the overview.
        if (!initialView)
            lastDelayTime = Time.time;
        else
            StartCoroutine(initialRaceView());
    }

    // Simulate the car moving "around the track" before the race starts
    private IEnumerator initialRaceView()
    {
        while (initialView)
        {
            if (Input.anyKey)
            {
                initialView = false;
                lastDelayTime = Time.time;
				IRDSStatistics.fT = Time.time;
            }
            if (IRDSWPManager.Gs != null)
            {
                // Dummy position in the waypoint's local frame; its length is the distance used
                // both for the Slerp factor and for advancing.
                waypointOffset = IRDSWPManager.Gs[this.pointIndex].InverseTransformPoint(this.target.position);
                // Each step the dummy target is pushed toward the current waypoint. The Slerp
                // factor grows as the offset shrinks: at 10 units it is 100 / 10 = 10 times
                // deltaTime, and at 5 units 20 times. The result is scaled by initialViewSpeed.
                this.overviewVelocity = Vector3.Slerp(this.overviewStart, this.target.InverseTransformPoint(IRDSWPManager.Gs[this.pointIndex].position), (100 / waypointOffset.magnitude) * Time.deltaTime)* this.initialViewSpeed;
                // Velocity is built in the dummy's own frame and turned into world space. The y
                // part gets an extra lift of initialViewSpeed / 5, which is 10 at the default 50.
                this.targetRigidbody.velocity = this.target.TransformDirection(new Vector3(this.overviewVelocity.x, (this.overviewVelocity.y + this.initialViewSpeed / 5f), this.overviewVelocity.z));

                if(useTargetUpVector)
                    this.target.LookAt(IRDSWPManager.Gs[this.pointIndex].position, IRDSWPManager.Gs[this.pointIndex].up);
                else
                    this.target.LookAt(IRDSWPManager.Gs[this.pointIndex].position);
                // Within 15 units the next waypoint is chosen, wrapping to the first after the
                // last.
                if (waypointOffset.magnitude <= 15)
                {
                    this.pointIndex++;
                    if (this.pointIndex >= IRDSWPManager.Gs.Count)
                    {
                        this.pointIndex = 0;
                    }
                }
            }
            else {
                initialView = false;
            }

            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Advances to the next filled column of the current row, with wrap-around. In a row with 3
    /// positions in a 5-wide grid, from column 2 it tries 3 and 4, both null, and lands on 0. Far
    /// and near exterior views follow the car transform itself; other views follow the slot
    /// transform. The slot's settings, including field of view, are then applied.
    /// </summary>
    public Transform changeView()
    {
        StartCoroutine (AudioTempAtenuation(0.1f));
        if (cars.Count > 0)
        {
            // View changes are ignored in road mode, and the current target is returned, unless
            // the target has no view in this slot.
            if (roadCameraActive && cameraViews[targetIndex, viewIndex])
                return target;
            if (viewIndex < (cameraViews.GetLength(1) - 1))
            {
                viewIndex++;
            }
            else
            {
                viewIndex = 0;
            }
            while (!cameraViews[targetIndex, viewIndex])
            {
                if (viewIndex < (cameraViews.GetLength(1) - 1))
                {
                    viewIndex++;
                }
                else
                {
                    viewIndex = 0;
                }
            }

            if (cameraViews[targetIndex, viewIndex].name == "ExteriorViewFar" || cameraViews[targetIndex, viewIndex].name == "ExteriorViewNear")
                target = cars[targetIndex].transform;
            else
                target = cameraViews[targetIndex, viewIndex].transform;

            targetRigidbody = target.root.GetComponent<Rigidbody>();

            height = cameraViews[targetIndex, viewIndex].A;
            heightDamping = cameraViews[targetIndex, viewIndex].a;
            distance = cameraViews[targetIndex, viewIndex].b;
            rotationDamping = cameraViews[targetIndex, viewIndex].B;
            distanceSides = cameraViews[targetIndex, viewIndex].distanceSides;
            sidesDamping = cameraViews[targetIndex, viewIndex].sidesDamping;
            myCamera.fieldOfView = cameraViews[targetIndex, viewIndex].fieldOfView;
        }

        return target;
    }

    /// <summary>
    /// Returns the current target unchanged in road mode. Otherwise it selects the column whose
    /// child has the given name; the last match wins, and column 0 is used when none match. The
    /// column index agrees with the grid because initializeViews enumerates children in the same
    /// order. The field of view is not changed here.
    /// </summary>
    public Transform changeView(string preferred)
    {
        StartCoroutine (AudioTempAtenuation(0.1f));

        if (cars.Count > 0)
        {
            if (roadCameraActive)
                return target;
			viewIndex = 0;
            int index = 0;
            IRDSCameraPosition[] carViews = cars[this.targetIndex].transform.GetComponentsInChildren<IRDSCameraPosition>();
            foreach (IRDSCameraPosition cp in carViews)
            {
                if (cp.transform.name == preferred)
                {
                    viewIndex = index;
                }
                index++;
            }
            height = cameraViews[targetIndex, viewIndex].A;
            heightDamping = cameraViews[targetIndex, viewIndex].a;
            distance = cameraViews[targetIndex, viewIndex].b;
            rotationDamping = cameraViews[targetIndex, viewIndex].B;
            distanceSides = cameraViews[targetIndex, viewIndex].distanceSides;
            sidesDamping = cameraViews[targetIndex, viewIndex].sidesDamping;

            if (cameraViews[targetIndex, viewIndex].name == "ExteriorViewFar" || cameraViews[targetIndex, viewIndex].name == "ExteriorViewNear")
            {
                target = cars[targetIndex].transform;
                targetRigidbody = target.root.GetComponent<Rigidbody>();
                return target;
            }
            else
                target = cameraViews[targetIndex, viewIndex].transform;
        }
        else
            return target;

        targetRigidbody = target.root.GetComponent<Rigidbody>();

        return target;
    }

    /// <summary>
    /// Two passes: the first finds the largest number of camera positions on any car, which sizes
    /// the grid; the second fills each row in child order.
    /// </summary>
    private void initializeViews()
    {
        int count = 0;
        int viewCount = 0;
        int viewAmount = 0;
        foreach (IRDSCarControllInput mp in cars)
        {
            viewCount = 0;
            foreach (IRDSCameraPosition vt in mp.transform.GetComponentsInChildren<IRDSCameraPosition>())
            {
                viewCount++;
                if (viewCount > viewAmount)
                {
                    viewAmount = viewCount;
                }
            }
            count++;
        }

        cameraViews = new IRDSCameraPosition[cars.Count, viewAmount];
        count = 0;
        viewCount = 0;

        foreach (IRDSCarControllInput mp in cars)
        {
            viewCount = 0;
            foreach (IRDSCameraPosition vt in mp.transform.GetComponentsInChildren<IRDSCameraPosition>())
            {
                cameraViews[count, viewCount] = vt;
                viewCount++;
            }
            count++;
        }
    }
	
    public delegate void OnTargetChanged();

    /// <summary>
    /// Matches the target's root object against each car; returns 0 when none match, the same as a
    /// match on the first car.
    /// </summary>
    int FindTargetIndex()
    {
        for (int i = 0; i < cars.Count; i++) {
            if (cars[i].gameObject == this.target.root.gameObject)
                return i;
        }
        return 0;
    }

    void FixedUpdate()
    {
        if (IRDSStatistics.GN != null && activateDampingSpeed)
        {
            // Lerp clamps its factor to 0..1, and the factor uses squared speed. With the
            // defaults, 3 m/s gives (9 - 5) / 20 = 0.2 and a multiplier of 0.28, while 5 m/s or
            // faster gives 1.
            currentDampingSpeedMultiplier = Mathf.Lerp(dampingSpeedMultiplierMin, dampingSpeedMultiplierMax, (IRDSStatistics.GN.GetCarInputs().body.velocity.sqrMagnitude - dampingMinSpeed) / (dampingMaxSpeed));
        }
        else {
            currentDampingSpeedMultiplier = 1;
        }

        // One-time assignment once the overview has ended and the free camera is off. It applies
        // the level's preferred view if level variables exist. With no cars, the target is cleared
        // on every step until one appears.
        if (!initialView && !targetAssigned && !freeCamera)
        {

            if (cars.Count > 0)
            {
                IRDSStatistics.fT = Time.time;
                if (!startTarget)
                {
                    startTarget = cars[0].transform;
                }
                target = startTarget;
                targetRigidbody = target.root.GetComponent<Rigidbody>();
                IRDSStatistics.GN = target.GetComponent<IRDSCarControllerAI>();
                targetAssigned = true;
                if (levelVariables)
                {
                    changeView(levelVariables.preferredCameraView);
                }
            }
            else
            {
                target = null;
            }
        }

        // The free camera expires delayStartTime seconds after the race view began, unless
        // forceFreeCamera keeps it on.
        if (freeCamera && Time.time - lastDelayTime > delayStartTime && !forceFreeCamera)
        {
            freeCamera = false;
        }

        if (runCameraInFixedUpdate)
            LateUpdateCall();
    }

    /// <summary>
    /// When true, LookAt uses the target's up vector so the camera rolls with the car; otherwise it
    /// uses the world up.
    /// </summary>
    public bool useTargetUpVector = true;
    public bool runCameraInFixedUpdate = false;
	void LateUpdate()
	{
        if(!runCameraInFixedUpdate)
            LateUpdateCall();
	}

    /// <summary>
    /// Removes the overview dummy so it does not outlive the camera.
    /// </summary>
    void OnDisable()
    {
        if (dummyTarget != null) {
            Destroy(dummyTarget);
        }
    }

    // Camera rotation
    private float lastRotation = 0f;

    /// <summary>
    /// The y part is added after the heading damping, so it offsets the heading without being
    /// smoothed. The x and z parts are added to the look rotation.
    /// </summary>
    public Vector3 externalRotation = Vector3.zero;

    public float dampingSpeedMultiplierMin = 0.1f;
    public float dampingSpeedMultiplierMax = 1f;
    public float dampingMinSpeed = 5f;
    public float dampingMaxSpeed = 20f;

    /// <summary>
    /// When set, FixedUpdate scales every damping rate by a factor between
    /// dampingSpeedMultiplierMin and dampingSpeedMultiplierMax, based on the followed car's speed.
    /// </summary>
    public bool activateDampingSpeed = false;
    public float currentDampingSpeedMultiplier = 1f;

    private Rigidbody targetRigidbody;
    /// <summary>
    /// Places the camera for the current mode. The main branch returns after moving, so the
    /// destroyed-target check at the end only runs when there is no target, or when the free camera
    /// is on outside the overview.
    /// </summary>
    void LateUpdateCall()
    {
        if (!freeCamera || initialView)
        {
            if (target != null)
            {
                if(this.targetRigidbody == null)
                    return;
                newVelocity = Vector3.Lerp(dampedVelocity, targetRigidbody.velocity, rotationDamping * Time.deltaTime * currentDampingSpeedMultiplier);
                newVelocity.y = 0.0f;
                this.dampedVelocity = newVelocity;

                // While paused, the velocity smoothing still runs but the camera is not moved.
                if (Time.timeScale == 0)
                    return;

                if (roadCameraActive)
                {
                    // Past on road links
                    if (wasOnRoadMode)
                    {
                        if (target == cameraViews[targetIndex, viewIndex].transform)
                        {
                            target = IRDSStatistics.GN.transform;
                            this.targetRigidbody = target.root.GetComponent<Rigidbody>();
                        }

                        wasOnRoadMode = false;
                    }

                    // Zoom narrows with distance. A camera 25 units away with zoomingDistance 100
                    // gives zoom 0.75 and a field of view of Lerp(5, 25, 0.75) = 20.
                    float zoom = 1 - Mathf.Clamp01(target.transform.InverseTransformPoint(myCamera.transform.position).magnitude / zoomingDistance);
                    myCamera.fieldOfView = Mathf.Lerp(zoomFactorMin, zoomFactorMax, zoom);

                    NavigateToRoadpoints();

                    if (useTargetUpVector)
                        transform.LookAt(target, target.up);
                    else
                        transform.LookAt(target);
                }
                else
                {
                    // On returning from road mode, the target goes back to the current view slot.
                    // This check is skipped during the overview and when the grid is empty.
                    if (!wasOnRoadMode && !initialView && cameraViews.Length > 0)
                    {
                        if (target != cameraViews[targetIndex, viewIndex].transform)
                        {
                            target = cameraViews[targetIndex, viewIndex].transform;
                            this.targetRigidbody = target.root.GetComponent<Rigidbody>();
                        }

                        wasOnRoadMode = true;
                    }

                    // A non-zero sides offset disables the heading damping and the chase placement
                    // below, and uses local-space positioning instead.
                    bool isSides = distanceSides.sqrMagnitude != 0;

                    // With zero distance and no sides offset, the else branch pins the camera to
                    // the slot's own transform and field of view.
                    if (distance != 0 || isSides)
						{
                        // View variation (Cinematic const and FOV changes)
                        if (!overrideFieldOfView && !initialView && cameraViews.Length > 0)
                        {
                            // With a change multiplier of 1, 35 units per second gives a factor of
                            // 0.5. Each call then moves the field of view 5% of the way toward the
                            // value halfway between the slot's minimum and maximum.
                            float speedFactor = Mathf.Clamp01(this.targetRigidbody.velocity.magnitude * cameraViews[targetIndex, viewIndex].fieldOfViewChangeSpeedMultiplier / 70f);
                            myCamera.fieldOfView += (Mathf.Lerp(cameraViews[targetIndex, viewIndex].minFieldOfView, cameraViews[targetIndex, viewIndex].maxFieldOfView, speedFactor) - myCamera.fieldOfView) * .05f;
                        }

                        float wantedAngle = target.eulerAngles.y;

                        // Rotate along road links
                        bool rotateWaypoints = false;
                        // Only when the slot asks for it, the heading is eased from the last
                        // heading toward the yaw of the car's current waypoint. The pit list is
                        // used while the car is in the pits.
                        if (IRDSStatistics.GetCurrentCar() != null && cameraViews[targetIndex, viewIndex].getRotationFromWaypoints)
                        {
                            rotateWaypoints = true;
                            if (IRDSStatistics.GetCurrentCar().GetNavigateTWaypoints().onPits)
                            {
                                wantedAngle = Mathf.LerpAngle(lastRotation, IRDSWPManager.GU[IRDSStatistics.GetCurrentCar().GetCurrentWaypointS()].eulerAngles.y, this.rotationDamping * Time.deltaTime * currentDampingSpeedMultiplier);
                            }
                            else
                                wantedAngle = Mathf.LerpAngle(lastRotation, IRDSStatistics.GetCurrentCar().GetNavigateTWaypoints().waypoints[IRDSStatistics.GetCurrentCar().GetCurrentWaypointS()].eulerAngles.y, this.rotationDamping * Time.deltaTime * currentDampingSpeedMultiplier);

                            lastRotation = wantedAngle;
                        }

                        float currentAngle = transform.eulerAngles.y;

                        if (!overrideRotation && !isSides)
                            currentAngle = Mathf.LerpAngle(currentAngle, wantedAngle, this.rotationDamping * Time.deltaTime * currentDampingSpeedMultiplier);

                        // Only yaw is kept, so the chase position ignores the target's pitch and
                        // roll.
                        Quaternion currentRotation = Quaternion.Euler(0, externalRotation.y + currentAngle, 0);

                        // Height adjustments
                        if (!overridePosition && !isSides)
                        {
                            // The height is damped separately from the horizontal position. The
                            // camera is placed distance units behind along the damped heading,
                            // then only Y is replaced by the smoothed height.
                            float wantedHeight = target.position.y + height;
                            float currentHeight = transform.position.y;
                            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime * currentDampingSpeedMultiplier);

                            transform.position = target.position;
                            transform.position -= currentRotation * Vector3.forward * distance;

                            Vector3 currentPosition = transform.position;
                            currentPosition.y = currentHeight;
                            transform.position = currentPosition;
                        }

                        // Sides mode
                        if (isSides)
                        {
                            float wantedHeight = target.position.y + distanceSides.y;
                            float currentHeight = transform.position.y; // From now on
                            currentHeight = Mathf.Lerp(currentHeight, wantedHeight, this.sidesDamping * Time.deltaTime * currentDampingSpeedMultiplier);

                            // Fix the target rotation causing weird transitions on sides cameras
                            Vector3 targetOriginalRot = target.eulerAngles;
                            if (rotateWaypoints)
                            {
                                if (IRDSStatistics.GetCurrentCar().GetNavigateTWaypoints().onPits)
                                {
                                    target.eulerAngles = IRDSWPManager.GU[IRDSStatistics.GetCurrentCar().GetCurrentWaypointS()].eulerAngles;
                                }
                                else
                                    target.eulerAngles = IRDSStatistics.GetCurrentCar().GetNavigateTWaypoints().waypoints[IRDSStatistics.GetCurrentCar().GetCurrentWaypointS()].eulerAngles;
                            }

                            // Get the current position of the camera in local space so we can lerp the values
                            Vector3 currentPositionLocalSpace = target.InverseTransformPoint(transform.position);
                            // Sides offset in target space. For example, (3, 1, 0) sits 3 units to
                            // the target's right; the y that results here is then replaced by the
                            // damped world height.
                            Vector3 wantedPositionLocalSpace = distanceSides;
                            Vector3 nextPositionLocalSpace = currentPositionLocalSpace;

                            // Update the position
                            nextPositionLocalSpace = Vector3.Lerp(nextPositionLocalSpace, wantedPositionLocalSpace, this.sidesDamping * Time.deltaTime * currentDampingSpeedMultiplier);

                            // Transform the new position to world space
                            transform.position = target.TransformPoint(nextPositionLocalSpace);

                            // Assign the now position height
                            Vector3 currentPosition = transform.position;
                            currentPosition.y = currentHeight;
                            transform.position = currentPosition;

                            // Restore the original values so we dont affect the target rotation
                            if (rotateWaypoints)
                            {
                                target.eulerAngles = targetOriginalRot;
                            }
                        }

                        // Car lookat vector
                        if (!overrideLookAt)
                        {
                            if (useTargetUpVector)
                                transform.LookAt(target, target.up);
                            else
                                transform.LookAt(target);
                        }
                        // Added after LookAt so the look rotation is offset rather than replaced.
                        transform.localEulerAngles += new Vector3(externalRotation.x, 0, externalRotation.z);

                        // Collision correction
                        if (!overrideCollisionCorrection)
                        {
                            // Subtracting (0, -height, 0) raises the ray start by height above the target.
                            Vector3 rayCenter = target.transform.position - new Vector3(0, -height, 0);
                            RaycastHit hit;

                            // The line runs from above the target to the camera, and hits on the
                            // target's own hierarchy are ignored.
                            if (Physics.Linecast(rayCenter, transform.position, out hit) && hit.transform != null && hit.transform.root != target.root)
                            {
                                hitTime += Time.deltaTime;

                                // hitTime builds up only across frames that hit something in a row,
                                // and resets on a clear line. The camera is then pulled in to 0.28
                                // units short of the hit point along the current heading.
                                if (hitTime > 0.01f)
                                {
                                    // If the hit is 3 units from the ray start, the camera is
                                    // placed 2.72 units behind the target along the current
                                    // heading and height units above it.
                                    float HitDistance = Vector3.Distance(rayCenter, hit.point) - 0.28f;
                                    transform.position = target.position - (currentRotation * Vector3.forward * HitDistance + new Vector3(0, -height, 0));
                                }
                            }
                            else hitTime = 0;
                        }
                    }
                    else
                    {
                        // Fixed-slot mode: each override flag keeps its own part of the camera
                        // untouched.
                        if (!overrideFieldOfView)
                            myCamera.fieldOfView = cameraViews[targetIndex, viewIndex].fieldOfView;
                        if (!overridePosition)
                            transform.position = cameraViews[targetIndex, viewIndex].transform.position;
                        if (!overrideRotation)
                            transform.rotation = cameraViews[targetIndex, viewIndex].transform.rotation;
                    }
                }
                return;
            }
        }

        // When the target object is gone after the first assignment, the next car in the list is
        // followed.
        if (targetAssigned && target == null) // Previous target has been destroyed
        {
            changeTarget();
        }
    }
}

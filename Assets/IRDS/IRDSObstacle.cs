/*
 * Finds an object's collider size and centre, and tracks its velocity if it has a body. Start
 * measures the size first, then looks for a Rigidbody on the object or on a parent below the root.
 * With no body, or with isStatic already set, the object is marked static, its speed is zero and
 * the component disables itself, so FixedUpdate stops running. GetObstacleSize and GetSize each
 * move the object to the origin with no rotation while they work, then put back its saved position
 * and rotation.
 */
using UnityEngine;

public class IRDSObstacle : MonoBehaviour
{
    private GameObject _center;
    private Transform _myTransform;
    private Vector3 _speed;
    private Rigidbody body;
    private float _carDepth;
    private float _carWidth;

    [Tooltip("Is this object static? this reduces a bit the calculations")]
    public bool isStatic;
    public bool hitObject = false;

    private Vector3 carSize;

    [HideInInspector]
    public int obstacleIndex;

    public Transform MyTransform
    {
        get
        {
            return _myTransform;
        }
    }

    public Vector3 Speed
    {
        get
        {
            return _speed;
        }
    }

    public Transform Center
    {
        get
        {
            return _center.transform;
        }
    }

    public float CarDepth
    {
        get
        {
            return _carDepth;
        }
    }

    public float CarWidth
    {
        get
        {
            return _carWidth;
        }
    }

    void Start()
    {
        _myTransform = transform;
        body = GetComponent<Rigidbody>();

        GetObstacleSize();

        if (!body && _myTransform.root)
        {
            var root = _myTransform.root;
            // The search walks up the parents but stops before the root, so a Rigidbody on the
            // root object is never checked. For Root > Body > Mesh, with this component on Mesh,
            // only Body is searched.
            for (Transform parent = _myTransform.parent; (parent != root && parent); parent = parent.parent)
            {
                body = parent.GetComponent<Rigidbody>();
                if (body)
                {
                    break;
                }
            }
        }

        if (isStatic || !body)
        {
            isStatic = true;
            _speed = Vector3.zero;
            enabled = false;
        }
    }

    void FixedUpdate()
    {
        if (!body)
        {
            enabled = false;
            return;
        }
        // Velocity is stored in the object's own axes, so z is speed along its local forward axis
        // whatever way it faces in the world.
        _speed = _myTransform.InverseTransformDirection(body.velocity);
    }

    /// <summary>
    /// Get obstacle size and set a center
    /// this is done to get the size of the object without transform.
    /// </summary>
    private void GetObstacleSize()
    {
        Bounds bounds = GetSize();
        Quaternion savedRot = MyTransform.rotation;
        Vector3 savedPos = MyTransform.position;
        // The pose is reset so the measured box lines up with the object's own axes and its centre
        // comes out as an offset from the pivot.
        MyTransform.rotation = Quaternion.Euler(Vector3.zero);
        MyTransform.position = Vector3.zero;
        _center = new GameObject();
        _center.transform.position = Vector3.zero;
        _center.transform.eulerAngles = Vector3.zero;
        _center.transform.position = bounds.center;
        // The marker is placed while the object sits at the origin and is then parented to it.
        // After the pose is restored, the marker keeps that local offset and moves with the
        // object.
        _center.transform.parent = MyTransform;
        _center.name = "Center";
        // Depth is the extent along z and width the extent along x, both taken with the object's
        // scale applied.
        _carDepth = bounds.size.z;
        _carWidth = bounds.size.x;
        carSize = bounds.size;
        MyTransform.rotation = savedRot;
        MyTransform.position = savedPos;
    }

    /// <summary>
    /// Return the combined bounds of the non-trigger colliders
    /// </summary>
    private Bounds GetSize()
    {
        Bounds bounds;
        Quaternion savedRot = MyTransform.rotation;
        Vector3 savedPos = MyTransform.position;
        MyTransform.rotation = Quaternion.Euler(Vector3.zero);
        MyTransform.position = Vector3.zero;
        // The box starts as a point at the origin, so the origin is always inside it. With no
        // non-trigger colliders, the result is a zero-size box at the pivot.
        bounds = new Bounds(MyTransform.position, Vector3.zero);
        Collider[] colliders = GetComponentsInChildren<Collider>();
        foreach (Collider col in colliders)
        {
            if (!col.isTrigger)
            {
                bounds.Encapsulate(col.bounds);
            }
        }
        MyTransform.rotation = savedRot;
        MyTransform.position = savedPos;
        return bounds;
    }
}

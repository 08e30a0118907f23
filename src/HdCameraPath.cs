/*
 * Holds what a camera needs to follow a path: a time value, an HdPath that supplies positions, a
 * look-at transform and start and end field-of-view values. Init initializes the path and sets
 * Initialized. GetPointAt and NumPathPoints pass straight through to that path, so a path must be
 * serialized or given through SetPath before they are called.
 */
using UnityEngine;

// Camera path animation.
[ExecuteInEditMode]
public class HdCameraPath : MonoBehaviour 
{
    public bool Initialized { private set; get; }

    [SerializeField] private float m_time;
    [SerializeField] private HdPath m_path;
    [SerializeField] private Transform m_lookAtObj;
    [SerializeField] private float m_startFoV = 40.0f;
    [SerializeField] private float m_endFoV = 40.0f;
	
	public float Time {
		get {
			return m_time;
		}
		set {
			m_time = value;
		}
	}

    public bool LookAt
    {
        // Returns true for every instance, whether or not a look-at transform has been assigned.
        get { return true; }
    }

    public float StartFoV {
		get {
			return m_startFoV;
		}
		set {
			m_startFoV = value;
		}
	}

	public float EndFoV {
		get {
			return m_endFoV;
		}
		set {
			m_endFoV = value;
		}
	}

	public int NumPathPoints
    {
        // Dereferences m_path, so it needs a path assigned first, like GetPointAt.
        get { return m_path.GetNumberOfPoints(); }
    }
    
    public Transform LookAtObj
    {
        get { return m_lookAtObj; }
    }
    
    public void Init()
    {
        m_path.Init();
        Initialized = true;
    }
    
    public Vector3 GetPointAt( float t )
    {
        return m_path.GetPointAt( t );
    }
    
    public Transform GetLookAt()
    {
        return m_lookAtObj;
    }

	public void SetPath( HdPath path )
	{
        m_path = path;
    }
    
    public void SetLookAt( Transform lookAtObj )
    {
        m_lookAtObj = lookAtObj;
    }
}

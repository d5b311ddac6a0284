// Stand-in for Vuforia (QCAR): the AR camera, the image tracker with its datasets, trackables and the device camera.
using System.Collections.Generic;
using UnityEngine;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public interface ITrackerEventHandler
{
    void OnInitialized();
    void OnTrackablesUpdated();
}

/// <summary>
/// A target the camera can see. Its status changes, and its handlers hear it, only while the
/// tracker runs, its dataset is active and its object is active.
/// </summary>
public class TrackableBehaviour : MonoBehaviour
{
    public enum Status
    {
        NOT_FOUND,
        DETECTED,
        TRACKED
    }

    private readonly List<ITrackableEventHandler> m_Handlers = new List<ITrackableEventHandler>();
    internal Vuforia.DataSet m_DataSet;

    public Status CurrentStatus { get; private set; }

    public void RegisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
    {
        m_Handlers.Add(trackableEventHandler);
    }

    public bool UnregisterTrackableEventHandler(ITrackableEventHandler trackableEventHandler)
    {
        return m_Handlers.Remove(trackableEventHandler);
    }

    /// <summary>
    /// The camera reports what it sees of this target.
    /// </summary>
    public void OnTrackerUpdate(Status status)
    {
        ImageTracker tracker = TrackerManager.Instance.GetTracker<ImageTracker>();
        if (status == CurrentStatus)
        {
            return;
        }
        if (!tracker.IsActive || !tracker.IsActiveDataSet(m_DataSet) || !gameObject.activeInHierarchy)
        {
            Debug.Log(string.Format("{0} not tracked", name));
            return;
        }
        Status previous = CurrentStatus;
        CurrentStatus = status;
        foreach (ITrackableEventHandler handler in m_Handlers.ToArray())
        {
            Host.Run(() => handler.OnTrackableStateChanged(previous, status));
        }
    }
}

public class AndroidUnityPlayer
{
}

/// <summary>
/// The AR camera: starts the image tracker on Start, then tells its tracker event handlers.
/// </summary>
public class QCARAbstractBehaviour : MonoBehaviour
{
    protected AndroidUnityPlayer mAndroidUnityPlayer;
    private readonly List<ITrackerEventHandler> m_TrackerHandlers = new List<ITrackerEventHandler>();
    private bool m_Initialized;

    public void RegisterTrackerEventHandler(ITrackerEventHandler trackerEventHandler)
    {
        m_TrackerHandlers.Add(trackerEventHandler);
        if (m_Initialized)
        {
            trackerEventHandler.OnInitialized();
        }
    }

    private void Start()
    {
        TrackerManager.Instance.GetTracker<ImageTracker>().Start();
        m_Initialized = true;
        foreach (ITrackerEventHandler handler in m_TrackerHandlers.ToArray())
        {
            Host.Run(handler.OnInitialized);
        }
    }

    private void Update()
    {
        foreach (ITrackerEventHandler handler in m_TrackerHandlers.ToArray())
        {
            Host.Run(handler.OnTrackablesUpdated);
        }
    }
}

public class TrackerManager
{
    private static TrackerManager m_Instance;
    private readonly ImageTracker m_ImageTracker = new ImageTracker();

    static TrackerManager()
    {
        Host.SceneReset += () => m_Instance = null;
    }

    public static TrackerManager Instance
    {
        get { return m_Instance ?? (m_Instance = new TrackerManager()); }
    }

    public T GetTracker<T>() where T : class
    {
        // Holds only the image tracker. Asking for any other tracker type gives null here, while
        // Vuforia's TrackerManager also serves its other trackers, such as the marker tracker.
        return m_ImageTracker as T;
    }
}

/// <summary>
/// The one tracker. The scene's own targets sit in one dataset that is active from the start.
/// </summary>
public class ImageTracker
{
    private readonly List<Vuforia.DataSet> m_ActiveDataSets = new List<Vuforia.DataSet>();
    private readonly Vuforia.DataSet m_SceneDataSet;
    private int m_DataSetCount;

    public ImageTracker()
    {
        m_SceneDataSet = CreateDataSet();
        m_ActiveDataSets.Add(m_SceneDataSet);
    }

    public bool IsActive { get; private set; }

    public bool Start()
    {
        IsActive = true;
        Debug.Log("ImageTracker started");
        return true;
    }

    public void Stop()
    {
        IsActive = false;
        Debug.Log("ImageTracker stopped");
    }

    public Vuforia.DataSet CreateDataSet()
    {
        return new Vuforia.DataSet("DataSet" + ++m_DataSetCount);
    }

    public bool ActivateDataSet(Vuforia.DataSet dataSet)
    {
        if (m_ActiveDataSets.Contains(dataSet))
        {
            return false;
        }
        m_ActiveDataSets.Add(dataSet);
        Debug.Log("Activated " + dataSet);
        return true;
    }

    public bool DeactivateDataSet(Vuforia.DataSet dataSet)
    {
        bool removed = m_ActiveDataSets.Remove(dataSet);
        if (removed)
        {
            Debug.Log("Deactivated " + dataSet);
        }
        return removed;
    }

    public IEnumerable<Vuforia.DataSet> GetActiveDataSets()
    {
        return m_ActiveDataSets.ToArray();
    }

    internal bool IsActiveDataSet(Vuforia.DataSet dataSet)
    {
        return m_ActiveDataSets.Contains(dataSet ?? m_SceneDataSet);
    }
}

namespace Vuforia
{
    public class DataSet
    {
        private readonly string m_Name;

        internal DataSet(string name)
        {
            m_Name = name;
        }

        /// <summary>
        /// Makes the object a user-defined image target of this dataset, through the project's
        /// behaviour factory.
        /// </summary>
        public ImageTargetAbstractBehaviour CreateTrackable(GameObject gameObject)
        {
            // Takes only the object and no trackable source. Vuforia's CreateTrackable also takes
            // the source that user-defined target building produced.
            ImageTargetAbstractBehaviour target = BehaviourComponentFactory.Instance.AddImageTargetBehaviour(gameObject);
            target.m_DataSet = this;
            target.m_ImageTargetType = ImageTargetType.USER_DEFINED;
            return target;
        }

        public override string ToString()
        {
            return m_Name;
        }
    }
}

/// <summary>
/// The device camera: keeps and logs its focus and torch modes.
/// </summary>
public class CameraDevice
{
    public enum FocusMode
    {
        FOCUS_MODE_NORMAL,
        FOCUS_MODE_CONTINUOUSAUTO
    }

    private static CameraDevice m_Instance;

    static CameraDevice()
    {
        Host.SceneReset += () => m_Instance = null;
    }

    public static CameraDevice Instance
    {
        get { return m_Instance ?? (m_Instance = new CameraDevice()); }
    }

    public FocusMode Focus { get; private set; }
    public bool Torch { get; private set; }

    public bool SetFocusMode(FocusMode mode)
    {
        Focus = mode;
        Debug.Log("Camera focus mode " + mode);
        // Always reports success here. Vuforia returns false when the device camera does not
        // support the requested focus mode.
        return true;
    }

    public bool SetFlashTorchMode(bool on)
    {
        Torch = on;
        Debug.Log("Camera torch " + (on ? "on" : "off"));
        // Always reports success here. Vuforia returns false when the device has no torch it can
        // switch.
        return true;
    }
}

public static class QCARRuntimeUtilities
{
    public static bool IsQCAREnabled()
    {
        return true;
    }
}

// Stand-in for the UserDefinedTargets sample scripts of Vuforia: the target-building event handler and its UI.
using UnityEngine;

/// <summary>
/// Takes the tracker, makes the dataset for built targets, and draws the instructions or the
/// Build and Cancel buttons.
/// </summary>
public class UserDefinedTargetEventHandler : MonoBehaviour
{
    protected ImageTracker mImageTracker;
    protected Vuforia.DataSet mBuiltDataSet;
    protected UserDefinedTargetBuildingAbstractBehaviour mTargetBuildingBehaviour;
    protected bool mOnInitializedCalled;
    protected bool mDoShowInstructions = true;
    protected bool mDrawInstructionsFlag = true;
    protected UserDefinedTargetBuildingUI.ButtonID buttonPreessedId;
    private int mTargetCounter;

    protected virtual void Start()
    {
        mTargetBuildingBehaviour = GetComponent<UserDefinedTargetBuildingAbstractBehaviour>();
        mImageTracker = TrackerManager.Instance.GetTracker<ImageTracker>();
        mBuiltDataSet = mImageTracker.CreateDataSet();
        mImageTracker.ActivateDataSet(mBuiltDataSet);
        mTargetBuildingBehaviour.StartScanning();
        mOnInitializedCalled = true;
    }

    protected virtual void Update()
    {
    }

    protected virtual void OnGUI()
    {
        buttonPreessedId = UserDefinedTargetBuildingUI.ButtonID.NONE_PRESSED;
        if (mDoShowInstructions)
        {
            GUILayout.Label("Point the camera at a flat, textured surface and press Build");
            if (GUILayout.Button("OK"))
            {
                mDoShowInstructions = false;
            }
            return;
        }
        buttonPreessedId = UserDefinedTargetBuildingUI.DrawUI();
        if (buttonPreessedId == UserDefinedTargetBuildingUI.ButtonID.BUILD_PRESSED)
        {
            // A Build press makes and registers the target within the same OnGUI call. In Vuforia,
            // user-defined target building finishes later, and the built target's source arrives
            // through an event.
            mBuiltDataSet.CreateTrackable(mTargetBuildingBehaviour.BuildNewTarget("UserTarget-" + ++mTargetCounter));
        }
    }
}

public class UserDefinedTargetBuildingUI
{
    public enum ButtonID
    {
        NONE_PRESSED,
        BUILD_PRESSED,
        CANCEL_PRESSED
    }

    public static ButtonID DrawUI()
    {
        bool build = GUILayout.Button("Build");
        bool cancel = GUILayout.Button("Cancel");
        return build ? ButtonID.BUILD_PRESSED : cancel ? ButtonID.CANCEL_PRESSED : ButtonID.NONE_PRESSED;
    }
}

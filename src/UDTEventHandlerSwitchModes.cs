using UnityEngine;

/// <summary>
/// This scripts extends the default UserDefinedTargetEventHandler to support using 
/// a single scene for both predefined image targeting and User
/// Defined Targeting.
/// </summary>
public class UDTEventHandlerSwitchModes : UserDefinedTargetEventHandler 
{
    public bool DrawInstructions
    {
        get
        {
            return mDoShowInstructions;
        }
        set
        {
            // Both the base field and this flag are written, so they agree; the getter reads the
            // base field, which the base UI clears when the instructions are closed.
            mDoShowInstructions = value;
            mDrawInstructionsFlag = value;
        }
    }
    
    /// <summary>
    /// Switch between the dataset containing UserDefinedTarget.xml and
    /// the original predefined image targets by activating and deactivating datasets
    /// </summary>
    protected bool m_DataSetActive;
    private System.Collections.Generic.List<Vuforia.DataSet> m_OtherDataSets;
    public void EnableDataset(bool enable) 
    {
        // Does nothing until the tracker and built dataset exist, and m_DataSetActive is left
        // unchanged then.
        if (mImageTracker == null || mBuiltDataSet == null) {
            return;
        }
        
        // The other datasets are captured once, on the first call, without the built one. Datasets
        // activated later are never switched by this method.
        if (m_OtherDataSets == null) {
            m_OtherDataSets = new System.Collections.Generic.List<Vuforia.DataSet>( mImageTracker.GetActiveDataSets() );
            var i = m_OtherDataSets.FindIndex( (Vuforia.DataSet a) => { return a == mBuiltDataSet; } );
            if (i >= 0) {
                m_OtherDataSets.RemoveAt( i );
            }
        }
        
        if (enable) {
            // Only the built dataset is active after this branch.
            foreach (Vuforia.DataSet d in m_OtherDataSets) {
                mImageTracker.DeactivateDataSet( d );
            }
            mImageTracker.ActivateDataSet( mBuiltDataSet );
            m_DataSetActive = true;
        } else {
            mImageTracker.DeactivateDataSet( mBuiltDataSet );
            m_DataSetActive = false;
            foreach (Vuforia.DataSet d in m_OtherDataSets) {
                mImageTracker.ActivateDataSet( d );
            }
        }
    }

    public void StopScan() 
    {
        mTargetBuildingBehaviour.StopScanning();
    }
    
    protected override void Update() 
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UserDefinedTargetManager.Instance.ToggleUDTMode();
        }
        else if (mOnInitializedCalled)
        {
            // Every frame after initialization, datasets follow the instructions: shown means the
            // built dataset is off, hidden means it is on. A frame where Escape is pressed skips
            // this.
            if (m_DataSetActive) {
                if (DrawInstructions) {
                    EnableDataset( false );
                }
            } else {
                if ( !DrawInstructions ) {
                    EnableDataset( true );
                }
            }            
        }
    }
    
    protected override void Start() 
    {
        base.Start();
        // Starting with instructions shown keeps the built dataset inactive until they are closed.
        DrawInstructions = true;
    }
    
    protected override void OnGUI() 
    {
        base.OnGUI();
        
        // Extend normal UDT example by responding to the UDT Building's Cancel button.
        if (this.buttonPreessedId == UserDefinedTargetBuildingUI.ButtonID.CANCEL_PRESSED)
            UserDefinedTargetManager.Instance.ToggleUDTMode();
    }
}

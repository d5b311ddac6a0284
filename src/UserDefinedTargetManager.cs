/*
 * Switches one scene between tracking predefined image targets and building user-defined targets.
 * ToggleUDTMode flips the shared m_Active flag, shows or hides the target builder, swaps the
 * tracker's active datasets through the event handler, and turns predefined target objects on or
 * off. While in user-defined mode, FixedUpdate hides the normal-mode UI whenever the handler is
 * drawing instructions.
 */
using Vuforia;
using UnityEngine;

public class UserDefinedTargetManager : Singleton<UserDefinedTargetManager> 
{
    [SerializeField] protected GameObject m_UserDefinedTargetBuilder;
    [SerializeField] protected UserDefinedTargetMenu m_UserDefinedTargetMenu;
    [SerializeField] protected UDTEventHandlerSwitchModes m_UserDefinedEventHandler;
    [SerializeField] protected GameObject m_NormalModeUI;
    
    public bool Active { get { return m_Active; } }
    protected bool m_Active = false;
    
    private void OnButtonClicked(GameObject sender)
    {
        Debug.Log("On UDT Button clicked");
        ToggleUDTMode();
    }
    
    protected ImageTargetBehaviour[] m_ImageTargetBehaviourList;
    private void ActivatePredefinedImage(bool active)
    {
        if (m_ImageTargetBehaviourList == null) {
            // The list is found once and kept, because FindObjectsOfType returns only active
            // objects, so targets switched off here would not be found again to switch back on.
            m_ImageTargetBehaviourList = UnityEngine.Object.FindObjectsOfType(typeof(ImageTargetBehaviour)) as ImageTargetBehaviour[];
        }
        
        foreach (ImageTargetBehaviour itb in m_ImageTargetBehaviourList) {
            // Targets without an ImageTarget, or of any other type, are left as they are.
            if (itb.ImageTarget != null && itb.ImageTarget.ImageTargetType == ImageTargetType.PREDEFINED) {
                itb.gameObject.SetActive( active );
            }
        }
    }
    
    public void ToggleUDTMode() 
    {
        m_Active = !m_Active;
        Debug.Log("Toggling UDT mode to " + m_Active);
        
        m_UserDefinedTargetBuilder.SetActive( m_Active );
        
        if ( !m_Active ) {
            m_UserDefinedEventHandler.EnableDataset( false );
            ActivatePredefinedImage( true );
            m_NormalModeUI.SetActive( true );
        } else { 
            m_UserDefinedEventHandler.EnableDataset( true );
            ActivatePredefinedImage( false );
        }
    }

    public void ShowInstructions()
    {
        // Show Instructions
        if (!m_UserDefinedEventHandler.DrawInstructions)
        {
            // The setter also writes the handler's own flag, so the handler's Update deactivates
            // the built dataset on its next frame.
            m_UserDefinedEventHandler.DrawInstructions = true;
        }

        // Stop scanning
        m_UserDefinedEventHandler.StopScan();
    }

    // Show/hide the UDT buttons when the building instructions is closed/opened.
    private void FixedUpdate()
    {
        if ( !m_Active) {
            return;
        }

        // Each branch checks activeSelf first, so SetActive runs only when the state must change,
        // not on every physics step.
        if ( m_UserDefinedEventHandler.DrawInstructions && m_NormalModeUI.activeSelf ) {
            m_NormalModeUI.SetActive( false );
        }
        else if (!m_UserDefinedEventHandler.DrawInstructions && !m_NormalModeUI.activeSelf) {
            m_NormalModeUI.SetActive( true );
        } 
    }
}

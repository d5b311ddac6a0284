/*
 * Covers AR camera startup, meaning the component factory, the image tracker, focus, torch and the
 * mesh components removed or replaced. It also covers user-defined target mode. Entering the mode
 * swaps the active UI and data sets. Build creates a user target, while Cancel or Escape restores
 * the scene target with DataSet1 active. Help shows the instructions screen normally; in
 * user-target mode it stops scanning and draws the mode's instructions instead.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraAndUserTargetsTest : AppTest
{
    private static string[] ActiveDataSets()
    {
        // Data sets are compared by their ToString text, in the order the tracker returns them.
        return TrackerManager.Instance.GetTracker<ImageTracker>().GetActiveDataSets().Select(d => d.ToString()).ToArray();
    }

    [Fact]
    public void ARCameraStart_FactoryTrackerFocusTorchAndMeshes()
    {
        // Activating the flash with true must leave the torch on.
        Start("call Flash FlashManager.OnActivate true");
        Assert.IsType<VuforiaBehaviourComponentFactory>(BehaviourComponentFactory.Instance);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);
        Assert.True(Logged("Switched to continuous autofocus"));
        Assert.Equal(CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO, CameraDevice.Instance.Focus);
        Assert.True(CameraDevice.Instance.Torch);
        // Both of MaskOut's materials become DepthMask.
        Assert.Equal(new[] { "DepthMask", "DepthMask" }, Find("MaskOut").GetComponent<MeshRenderer>().materials.Select(m => m.name));
        // TurnOff loses its renderer and filter, Word loses its renderer, and Text no longer
        // exists.
        Assert.Null(Find("TurnOff").GetComponent<MeshRenderer>());
        Assert.Null(Find("TurnOff").GetComponent<MeshFilter>());
        Assert.Null(Find("Word").GetComponent<MeshRenderer>());
        Assert.Null(Find("Text"));
    }

    [Fact]
    public void UserDefinedTargets_EnterBuildAndLeaveTheMode()
    {
        Start("call UDTButton UIButtonMessage.OnClick", "frames 2");
        Assert.True(Find("UDTBuilder").activeSelf);
        Assert.False(Find("SceneTarget").activeSelf);
        Assert.False(Find("NormalUI").activeSelf);
        // The mode's first screen draws an OK button through GUILayout.
        Assert.Contains("Button: OK", GUILayout.Drawn);

        Run("click OK", "frames 1");
        Assert.True(Find("NormalUI").activeSelf);
        // After OK, only DataSet2 is active.
        Assert.Equal(new[] { "DataSet2" }, ActiveDataSets());

        Run("click Build");
        // Build names the first user target UserTarget-1.
        ImageTargetBehaviour built = Find("UserTarget-1").GetComponent<ImageTargetBehaviour>();
        Assert.Equal(ImageTargetType.USER_DEFINED, built.ImageTargetType);

        Run("click Cancel");
        Assert.False(Find("UDTBuilder").activeSelf);
        Assert.True(Find("SceneTarget").activeSelf);
        Assert.Equal(new[] { "DataSet1" }, ActiveDataSets());

        // Escape leaves the mode the same way Cancel does, with DataSet1 active again.
        Run("call UDTButton UIButtonMessage.OnClick", "frames 2", "key Escape");
        Assert.False(Find("UDTBuilder").activeSelf);
        Assert.Equal(new[] { "DataSet1" }, ActiveDataSets());
    }

    [Fact]
    public void Help_ShowsTheInstructionsScreen_OrInUserTargetModeTheirInstructions()
    {
        Start("call HelpButton UIButtonMessage.OnClick");
        Assert.True(Find("Instructions").activeSelf);

        Run("call UDTButton UIButtonMessage.OnClick", "frames 2", "click OK", "call HelpButton UIButtonMessage.OnClick", "frames 1");
        Assert.True(Logged("Scanning stopped"));
        // In user-target mode, Help stops scanning and sets the handler to draw its instructions
        // with an OK button.
        Assert.True(Find("UDTBuilder").GetComponent<UDTEventHandlerSwitchModes>().DrawInstructions);
        Assert.Contains("Button: OK", GUILayout.Drawn);
    }
}

/*
 * Checks the message box, the audio-to-video target and the full-screen plane. The message fades
 * in over a few frames, grows to fit its text and never shrinks below its first size; OK hides it
 * and resumes tracking. On the audio-video target, audio gives way to video after a delay, and a
 * new find brings the audio back unless the video has filled the screen. A full-screen switch
 * needs the marker kept for its whole delay; Reset returns the plane to the marker.
 */
using UnityEngine;
using Xunit;

public class MessageAndFullScreenTest : AppTest
{
    private static bool Tracking { get { return TrackerManager.Instance.GetTracker<ImageTracker>().IsActive; } }

    [Fact]
    public void MessageBoxFitsTheText_NeverBelowItsFirstSize_AndOkHidesIt()
    {
        // The escaped text has three lines, the first 32 characters long. The panel is still
        // transparent after 4 frames and opaque after 2 more.
        Start("call Message Message_UI.Show \"thirty-two characters, this line\\ntwo\\nthree\"", "frames 4");
        Assert.Equal(0f, Find("Message").GetComponent<UIPanel>().alpha);
        Run("frames 2");
        Assert.Equal(1f, Find("Message").GetComponent<UIPanel>().alpha);
        // That text makes the background 320 by 120.
        Assert.Equal(new Vector3(320, 120, 1), Find("MessageBackground").transform.localScale);

        Run("call GUI GUI_InteractionManager.UpdateProgress 0.6");
        Assert.Equal(0.6f, Find("ProgressBar").GetComponent<UISlider>().sliderValue);

        // With tracking stopped first, OK must hide the message and leave the image tracker
        // active.
        Run("call App NorvanorTrackingManager.StopTracking", "call OK UIButtonMessage.OnClick");
        Assert.False(Find("Message").activeSelf);
        Assert.True(Tracking);

        Run("call Message Message_UI.Show short");
        // A short text keeps a width of 300, not narrower.
        Assert.Equal(300f, Find("MessageBackground").transform.localScale.x);
    }

    [Fact]
    public void AudioTurnsIntoVideo_FoundBringsTheAudioBackUnlessTheVideoFillsTheScreen()
    {
        Start("track AudioVideoTarget TRACKED", "frames 2");
        GameObject audio = Find("Audio"), video = Find("Video");
        Assert.True(audio.GetComponent<AudioSource>().isPlaying);

        // After 95 frames, the audio object is replaced by the video.
        Run("frames 95");
        Assert.False(audio.activeSelf);
        Assert.True(video.activeSelf);

        // Losing and finding the marker again brings the audio back and hides the video.
        Run("track AudioVideoTarget NOT_FOUND", "track AudioVideoTarget TRACKED");
        Assert.True(audio.GetComponent<AudioSource>().isPlaying);
        Assert.False(video.activeSelf);

        Run("frames 95", "frames 40");
        Assert.True(video.GetComponent<FillScreenPlane>().Filled);
        // Once the video fills the screen, a new find keeps the video and leaves the audio off.
        Run("call App NorvanorTrackingManager.StartTracking", "track AudioVideoTarget NOT_FOUND", "track AudioVideoTarget TRACKED");
        Assert.False(audio.activeSelf);
        Assert.True(video.activeSelf);
    }

    [Fact]
    public void FullScreenAfterTheDelay_CancelledByALostMarker_ResetPutsThePlaneBack()
    {
        // The marker is lost after 30 frames, before the delay ends, so 60 more frames pass
        // without filling the screen.
        Start("track FullScreenTarget TRACKED", "frames 30", "track FullScreenTarget NOT_FOUND", "frames 60");
        FillScreenPlane plane = Find("FullScreenVideo").GetComponent<FillScreenPlane>();
        Assert.False(plane.Filled);

        Run("track FullScreenTarget TRACKED", "frames 95");
        Assert.Equal(Find("ARCamera").transform, plane.transform.parent);
        // Worked out: y = 20 − 5/tan 30° ≈ 20 − 8.66 = 11.34, on the plane now parented to
        // ARCamera.
        Assert.Equal(new Vector3(0, 20 - 5 / Mathf.Tan(30 * Mathf.Deg2Rad), 0), plane.transform.position);
        Assert.Equal(LayerMask.NameToLayer("FillScreen"), plane.gameObject.layer);
        // In full screen, the video background is opaque, the GUI camera is off and image tracking
        // is stopped.
        Assert.Equal(1f, Find("VideoBackground").GetComponent<UISprite>().color.a);
        Assert.False(Find("GUICamera").activeSelf);
        Assert.False(Tracking);

        // 35 frames after Reset, the plane is back under the target at local zero and no longer
        // animating.
        Run("call FullScreenVideo FillScreenPlane.Reset true", "frames 35");
        Assert.Equal(Find("FullScreenTarget").transform, plane.transform.parent);
        Assert.Equal(Vector3.zero, plane.transform.localPosition);
        Assert.False(plane.Animating);
    }
}

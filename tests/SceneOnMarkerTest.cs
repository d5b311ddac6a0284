using UnityEngine;
using Xunit;

public class SceneOnMarkerTest : AppTest
{
    [Fact]
    public void FoundShowsAndStartsTheScene_LostStopsAndHidesIt()
    {
        Start("track SceneTarget TRACKED", "frames 3");
        GameObject scene = Find("Scene");

        AudioSource[] audios = scene.GetComponents<AudioSource>();
        Assert.True(scene.activeSelf);
        Assert.Equal(25f, QualitySettings.shadowDistance);
        Assert.True(scene.GetComponent<Animation>().isPlaying);
        Assert.True(audios[0].isPlaying);
        Assert.False(audios[1].isPlaying);

        // A drag turns the model; a second found leaves everything running as it is.
        Transform model = Find("Model").transform;
        Run("mouse down 100 100", "mouse move 160 130", "mouse up 160 130", "track SceneTarget DETECTED");
        Assert.NotEqual(Vector3.zero, model.localRotation.eulerAngles);
        Assert.True(audios[0].time > 0.1f);

        Run("track SceneTarget NOT_FOUND");
        Assert.False(scene.activeSelf);
        Assert.False(audios[0].isPlaying);
        Assert.False(scene.GetComponent<Animation>().isPlaying);

        // Found again: the rotations they started with, and the audio from the start.
        Run("track SceneTarget TRACKED");
        Assert.Equal(new Vector3(0, 30, 0), scene.transform.localRotation.eulerAngles);
        Assert.Equal(Vector3.zero, model.localRotation.eulerAngles);
        Assert.Equal(0f, audios[0].time);
    }
}

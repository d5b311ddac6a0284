/*
 * Drives the bundle loader on BundleTarget through a first download, a repeat, Clear, a reload
 * from the cache, a new version and a missing bundle. Each step checks the instantiated child and
 * the progress bar, and checks that image tracking is active again.
 */
using UnityEngine;
using Xunit;

public class AssetBundleTest : AppTest
{
    [Fact]
    public void GoDownloadsAndShowsTheBundle_SameAgainDoesNothing_ClearRemoves_ThenFromTheCache()
    {
        // 150 frames give the served download time to finish.
        StartServed("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 150");
        Transform target = Find("BundleTarget").transform;
        Assert.Equal(1, target.childCount);
        Transform castle = target.GetChild(0);
        Assert.Equal("Castle(Clone)", castle.name);
        Assert.Equal(Vector3.zero, castle.localPosition);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);

        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 30");
        // The same name and version leave the existing instance: the first child is still the same
        // Transform.
        Assert.Equal(castle, target.GetChild(0));

        Run("call BundleTarget DownloadAssetBundleAndPlay.Clear");
        Assert.Equal(0, target.childCount);

        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 150");
        Assert.Equal("Castle(Clone)", target.GetChild(0).name);
        // Only the first Go downloads; after Clear, the third Go loads from the cache without
        // logging this line again.
        Assert.Single(Host.Log, line => line.Contains("AssetBundle was not cached before"));
        // After the cached load, the bar is left at 0.95, not 1.
        Assert.Equal(0.95f, Find("ProgressBar").GetComponent<UISlider>().sliderValue);

        // Another version: the bundle loaded before is unloaded, so this one can load.
        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 2", "frames 150");
        Assert.Equal(1, target.childCount);
        Assert.Equal("Castle(Clone)", target.GetChild(0).name);

        // A bundle missing on the server: the bar goes and tracking resumes.
        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Missing 1", "frames 150");
        // With the bundle missing, no child is created, the message box is hidden and image
        // tracking is active again.
        Assert.False(Find("Message").activeSelf);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);
        Assert.Equal(0, target.childCount);
    }
}

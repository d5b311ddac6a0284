using UnityEngine;
using Xunit;

public class AssetBundleTest : AppTest
{
    [Fact]
    public void GoDownloadsAndShowsTheBundle_SameAgainDoesNothing_ClearRemoves_ThenFromTheCache()
    {
        StartServed("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 150");
        Transform target = Find("BundleTarget").transform;
        Assert.Equal(1, target.childCount);
        Transform castle = target.GetChild(0);
        Assert.Equal("Castle(Clone)", castle.name);
        Assert.Equal(Vector3.zero, castle.localPosition);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);

        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 30");
        Assert.Equal(castle, target.GetChild(0));

        Run("call BundleTarget DownloadAssetBundleAndPlay.Clear");
        Assert.Equal(0, target.childCount);

        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Castle 1", "frames 150");
        Assert.Equal("Castle(Clone)", target.GetChild(0).name);
        Assert.Single(Host.Log, line => line.Contains("AssetBundle was not cached before"));
        Assert.Equal(0.95f, Find("ProgressBar").GetComponent<UISlider>().sliderValue);

        // A bundle missing on the server: the coroutine's error is logged and the app goes on.
        Run("call BundleTarget DownloadAssetBundleAndPlay.Go Missing 1", "frames 150");
        Assert.True(Logged("Error: NullReferenceException"));
        Assert.Equal(0, target.childCount);
    }
}

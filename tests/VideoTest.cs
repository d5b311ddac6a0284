/*
 * Checks the target that downloads a movie, stores it and plays it. When found, it downloads the
 * movie version into downloaded_movies, replacing older intro files, and plays the video with its
 * audio. Image tracking is stopped during the download and active again after it. Later finds play
 * the stored file. A failed download logs a warning and stores nothing. At the movie's end, a link
 * shows a button that opens it, an empty link closes the movie at once, and bypass opens the link
 * without a click.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class VideoTest : AppTest
{
    /// <summary>
    /// The folder under the persistent data path where downloaded movies are stored.
    /// </summary>
    private string MovieDir { get { return Path.Combine(DataPath, "downloaded_movies"); } }

    [Fact]
    public void FoundDownloadsStoresAndPlays_ThenPlaysFromTheStoredFile()
    {
        Directory.CreateDirectory(MovieDir);
        // Version 1 files are expected to be replaced by version 2; intro_extra.txt, with no
        // version in its name, must survive.
        File.WriteAllText(Path.Combine(MovieDir, "intro_1.ogg"), "old");
        File.WriteAllText(Path.Combine(MovieDir, "intro_1.mp3"), "old");
        File.WriteAllText(Path.Combine(MovieDir, "intro_extra.txt"), "not a movie");

        StartServed("track VideoTarget TRACKED", "frames 150");
        // The tracker is stopped while downloading and must be active again once the movie plays.
        Assert.True(Logged("ImageTracker stopped"));
        Assert.Equal(new[] { "intro_2.mp3", "intro_2.ogg", "intro_extra.txt" },
            Directory.GetFiles(MovieDir).Select(Path.GetFileName).OrderBy(n => n));
        GameObject movie = Find("Movie");
        Assert.True(movie.GetComponent<MobileMovieTexture>().IsPlaying);
        Assert.True(movie.GetComponent<AudioSource>().isPlaying);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);

        Run("track VideoTarget NOT_FOUND");
        Assert.False(movie.activeSelf);
        Assert.False(movie.GetComponent<MobileMovieTexture>().IsPlaying);

        Run("track VideoTarget TRACKED", "frames 2");
        // The second find plays the stored file: the log says cached, and only one download line
        // exists.
        Assert.True(Logged("Movie was cached before"));
        Assert.Single(Host.Log, line => line.Contains("not cached, downloading"));
        Assert.True(movie.GetComponent<MobileMovieTexture>().IsPlaying);

        // The app starts again with no audio clip loaded: the stored files play.
        Start("track VideoTarget TRACKED", "frames 30");
        // The second Start uses the unreachable address, so playback can only come from the files
        // stored earlier under the same DataPath.
        Assert.True(Find("Movie").GetComponent<MobileMovieTexture>().IsPlaying);
    }

    [Fact]
    public void MissingFileOnTheServerLogsAWarningAndStoresNothing()
    {
        StartServed();
        // Host.Set writes the private version field to 9, a version the server does not have.
        Host.Set(Find("VideoTarget").GetComponent<TrackableEventHandlerForVideo>(), "m_MovieVersion", "9");
        Run("track VideoTarget TRACKED", "frames 150");
        Assert.True(Logged("Warning: Failed to download video"));
        // The failed download leaves no file, no open attempt, no message box and active tracking.
        Assert.False(File.Exists(Path.Combine(MovieDir, "intro_9.ogg")));
        Assert.False(Logged("can't open"));
        Assert.False(Find("Message").activeSelf);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);
    }

    [Fact]
    public void EndWithLinkShowsTheButton_ClickOpensItAndClosesTheMovie()
    {
        // Ending with a link keeps the movie shown under a dark overlay, with the button and its
        // label.
        StartServed("track VideoTarget TRACKED", "frames 150", "end Movie", "frames 2");
        Assert.True(Find("Movie").activeSelf);
        Assert.True(Find("DarkOverlay").activeSelf);
        Assert.True(Find("URLButton").activeSelf);
        Assert.Equal("Visit the website", Find("URLLabel").GetComponent<UILabel>().text);

        // The click opens the link, and 40 frames later the movie, overlay and button are gone.
        Run("call URLButton UIButtonMessage.OnClick", "frames 40");
        Assert.True(Logged("OpenURL: http://www.example.com/"));
        Assert.False(Find("URLButton").activeSelf);
        Assert.False(Find("DarkOverlay").activeSelf);
        Assert.False(Find("Movie").activeSelf);
        Assert.True(TrackerManager.Instance.GetTracker<ImageTracker>().IsActive);
    }

    [Fact]
    public void EndWithoutLinkClosesAtOnce_WithBypassTheLinkOpensAtOnce()
    {
        StartServed();
        UrlInfo url = Find("Movie").GetComponent<UrlInfo>();
        // A link of only spaces counts as none: the movie closes at the end and nothing is opened.
        Host.Set(url, "m_URL", "  ");
        Run("track VideoTarget TRACKED", "frames 150", "end Movie");
        Assert.False(Find("URLButton").activeSelf);
        Assert.False(Find("Movie").activeSelf);
        Assert.False(Logged("OpenURL"));

        Host.Set(url, "m_URL", "https://example.org/a b");
        Host.Set(url, "m_BypassClick", true);
        Run("track VideoTarget NOT_FOUND", "track VideoTarget TRACKED", "frames 2", "end Movie");
        // With bypass set, the link opens at the end without a click, its space encoded as %20.
        Assert.True(Logged("OpenURL: https://example.org/a%20b"));
        Assert.False(Find("URLButton").activeSelf);
    }
}

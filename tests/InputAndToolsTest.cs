/*
 * Exercises the input helpers and small tools. Mouse presses become single or double taps,
 * rejected when held too long or moved too far. Two touches drive the pinch, the per-finger delta
 * and the two-finger swipe. The webcam helper picks the front camera or warns when there is none.
 * Other checks cover choosing a texture by resolution, the iTween samples, the node that names
 * itself by its coordinates, the logged data path and the sample link.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class InputAndToolsTest : AppTest
{
    [Fact]
    public void TapsDoubleTapsPinchAndSwipe()
    {
        // Two quick taps on Tap, the first moving only 2 px, count as a double tap.
        Start("frames 40", "mouse down 100 100 Tap", "mouse up 102 101 Tap", "mouse down 100 100 Tap", "mouse up 100 100 Tap");
        Assert.True(Logged("Double tapped Tap"));

        // Too slow, or moved too far: no tap.
        Run("frames 40", "mouse down 100 100 Tap", "frames 40", "mouse up 100 100 Tap", "mouse down 100 100 Tap", "mouse up 200 100 Tap");
        Assert.Equal(2, Host.Log.Count(line => line.StartsWith("SingleTapped Tap")));

        // The fingers move from 200 px apart (100 and 300) to 240 px apart (80 and 320). Spreading
        // by 40 gives a PinchVal of -40, and finger 1 moving 300 to 320 gives a delta of (20, 0).
        // Vectors are compared as printed strings.
        Run("touch Began 100 100 Began 300 100", "touch Moved 80 100 Moved 320 100");
        GameObject touch = Find("Touch");
        Assert.Equal(-40f, touch.GetComponent<Pinch>().PinchVal);
        Assert.Equal(new Vector2(20, 0).ToString(), touch.GetComponent<TouchDelta>().GetTouchDelta(1).ToString());

        // Both fingers move up 50 while staying 240 apart: swipe value 50, direction (0, 1), and
        // pinch 0.
        Run("touch Moved 80 150 Moved 320 150");
        Assert.Equal(50f, touch.GetComponent<TwoFingerSwipe>().SwipeVal);
        Assert.Equal(new Vector2(0, 1).ToString(), touch.GetComponent<TwoFingerSwipe>().SwipeDirection.ToString());
        Assert.Equal(0f, touch.GetComponent<Pinch>().PinchVal);
    }

    [Fact]
    public void WebcamTakesTheFrontCameraAndShowsIt_OrWarnsWithoutOne()
    {
        Start("frames 2");
        CamXface cam = Find("Webcam").GetComponent<CamXface>();
        // The AppTest constructor lists a back camera and a front camera; the front one, flagged
        // true, is taken.
        Assert.Equal("Front Camera", cam.CamTex.name);
        Assert.True(cam.CamStarted);
        Assert.Same(cam.CamTex, Find("Webcam").GetComponent<MeshRenderer>().sharedMaterial.mainTexture);
        Assert.True(Logged("Received Webcam res: 640x480"));

        // The second Start builds a fresh scene with no devices listed.
        WebCamTexture.devices = new WebCamDevice[0];
        Start("frames 2");
        Assert.True(Logged("Warning: No webcam found"));
        Assert.Null(Find("Webcam").GetComponent<CamXface>().CamTex);
    }

    [Fact]
    public void SmallTools_Textures_NameCoord_DataPath_ITweenSamples_SampleLink()
    {
        Start("frames 34");
        FindTexWithClosestResolution textures = Find("Textures").GetComponent<FindTexWithClosestResolution>();
        Texture2D tex = textures.GetTex(new Vector2(1280, 720));
        // For 1280x720, tex_1024x768 is chosen. The scale 1.25 is 1280/1024, the larger of the
        // width ratio and 720/768 = 0.9375, so the texture covers the screen.
        Assert.Equal("tex_1024x768", tex.name);
        Assert.Equal(1.25f, textures.ScaleToFillWithAspect(new Vector2(1280, 720), tex));

        Transform move = Find("MoveSample").transform;
        // MoveSample is near x = 2 after 34 frames and back near 0 after 30 more.
        Assert.Equal(2f, move.position.x, 0.1f);
        Transform coord = move.GetChild(0);
        // The child's name gives its position with two decimals, and the first field matches its
        // x.
        Assert.EndsWith(", 0.00, 0.00", coord.name);
        Assert.Equal(coord.position.x, float.Parse(coord.name.Split(',')[0], System.Globalization.CultureInfo.InvariantCulture), 0.1f);
        Assert.NotEqual(0f, Find("RotateSample").transform.eulerAngles.x);

        Run("frames 30");
        Assert.Equal(0f, move.position.x, 0.1f);

        Run("key A", "click http://itween.pixelplacement.com");
        Assert.True(Logged("DataPath: file://" + DataPath));
        Assert.True(Logged("OpenURL: http://itween.pixelplacement.com"));
    }
}

// Stand-in for NGUI 2.x: widgets, labels and fonts, tweens, button messages, slider, stretch, panel and camera.
using System.Linq;
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// The first T on the object itself or on one of its parents.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T found = t.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}

public class UIWidget : MonoBehaviour
{
    public Color color { get; set; } = new Color(1, 1, 1, 1);
}

public class UISprite : UIWidget
{
}

public class UILabel : UIWidget
{
    public string text { get; set; } = "";
    public UIFont font { get; set; }

    /// <summary>
    /// The printed size of the text in font units.
    /// </summary>
    public Vector2 relativeSize
    {
        get { return font.CalculatePrintedSize(text, false, UIFont.SymbolStyle.None); }
    }
}

/// <summary>
/// A fixed-width font: every character advances half a unit, every line is one unit high.
/// </summary>
public class UIFont : MonoBehaviour
{
    public enum SymbolStyle
    {
        None
    }

    public const float Advance = 0.5f;

    public Vector2 CalculatePrintedSize(string text, bool encoding, SymbolStyle symbolStyle)
    {
        string[] lines = text.Split('\n');
        return new Vector2(lines.Max(l => l.Length) * Advance, lines.Length);
    }
}

/// <summary>
/// Runs forward or back over duration while enabled; at the end it disables itself and sends
/// callWhenFinished to eventReceiver.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public float duration = 1f;
    public GameObject eventReceiver;
    public string callWhenFinished;
    private float m_Factor;
    private bool m_Forward = true;

    public float factor { get { return m_Factor; } }

    public void Play(bool forward)
    {
        m_Forward = forward;
        enabled = true;
    }

    /// <summary>
    /// Rewinds to the start of the forward run.
    /// </summary>
    public void Reset()
    {
        m_Factor = 0;
        OnUpdate(m_Factor);
    }

    private void Update()
    {
        float step = duration > 0 ? Time.deltaTime / duration : 1;
        m_Factor = System.Math.Clamp(m_Factor + (m_Forward ? step : -step), 0f, 1f);
        OnUpdate(m_Factor);
        if (m_Factor == (m_Forward ? 1f : 0f))
        {
            enabled = false;
            if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
            {
                eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 0f;
    public float to = 1f;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            Color c = widget.color;
            c.a = from + (to - from) * factor;
            widget.color = c;
        }
    }
}

public class UIButtonMessage : MonoBehaviour
{
    public GameObject target;
    public string functionName;

    private void OnClick()
    {
        (target != null ? target : gameObject).SendMessage(functionName, gameObject, SendMessageOptions.DontRequireReceiver);
    }
}

public class UICamera : MonoBehaviour
{
}

public class UISlider : MonoBehaviour
{
    public float sliderValue { get; set; }
}

public class UIStretch : MonoBehaviour
{
}

public class UIPanel : MonoBehaviour
{
    public float alpha { get; set; } = 1f;
}

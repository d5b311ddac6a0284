using UnityEngine;

/// <summary>
/// The link offered when a movie ends: its address, the button's text, and whether it opens
/// without asking.
/// </summary>
public class UrlInfo : MonoBehaviour
{
    [SerializeField]
    protected string m_URL = "";
    [SerializeField]
    protected string m_Text = "";
    [SerializeField]
    protected bool m_BypassClick;

    public string URL { get { return m_URL; } }
    public string Text { get { return m_Text; } }
    public bool BypassClick { get { return m_BypassClick; } }
}

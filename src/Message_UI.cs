/*
 * A message box that sizes its background to its text and carries a progress bar. The first Show
 * keeps the panel transparent for five frames before laying it out; later calls lay it out at
 * once. The first layout also records the background's starting width and height and the text box
 * height, which act as minimums for every later resize. Width follows the widest text line, and
 * height grows by however far the label exceeds the minimum. Hiding restarts tracking.
 */
using UnityEngine;
using System.Collections;

public class Message_UI : MonoBehaviour
{
	[SerializeField]
	protected UILabel m_Text;
	[SerializeField]
	protected UISprite m_Background;
	[SerializeField]
	protected Transform m_TextBg;
    [SerializeField]
    protected UISlider m_ProgressBar;
	
	[SerializeField]
	protected UIStretch m_MinHorizontalStretch;
    [SerializeField]
    protected UIStretch m_ProgressHorizontalStretch;
	
	/// <summary>
	/// Becomes true once the delayed first display has run; Show checks it to take the direct path.
	/// </summary>
	protected bool m_DisplayedOnce = false;
	
	/// <summary>
	/// Zero means the minimum sizes have not been captured yet; Show_internal records them on its
	/// first run.
	/// </summary>
	protected float m_MinWidth;
    protected float m_MinHeight, m_OrigBgHeight;
	
    private IEnumerator DoOneUpdate()
    {
        // There seems to be a bug that the sprite size when the message is first
        // shown is wrong and is then resized. This makes the sprite look like
        // it moves. The solution here is to update the sprites for 5 frames before
        // showing it to the user.
        UIPanel panel = GetComponentInChildren<UIPanel>();
        // The panel stays transparent and the slider disabled during the delay, so nothing is
        // visible while sizes settle.
        panel.alpha = 0f;
        m_ProgressBar.enabled = false;

        // delay 5 frames
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        m_DisplayedOnce = true;
        Show_internal();

        // required since the stretching moves sprites around where they get cliped
        m_ProgressHorizontalStretch.enabled = false;
        m_ProgressBar.enabled = true;
        m_ProgressBar.sliderValue = 0;

        panel.alpha = 1f;
    }

    public void Show(string msg, string title = "Alert")
    {
        gameObject.SetActive(true);

        m_Text.text = msg;

        if(!m_DisplayedOnce)
        {
            StartCoroutine(DoOneUpdate());
        }
        else
        {
            Show_internal();
        }
    }

    private void Show_internal()
    {
        if(m_MinWidth == 0)
        {
            // These sizes are captured before any text is fitted. The min stretch is then switched
            // off so it no longer sets the background scale.
            m_MinWidth = m_Background.transform.localScale.x;

            m_MinHorizontalStretch.enabled = false;

            m_MinHeight = m_TextBg.localScale.y;

            m_OrigBgHeight = m_Background.transform.localScale.y;
        }

        AdjustWidth(m_Text.text, m_Text, m_Background, m_MinWidth);

        AdjustHeight();
    }

    private void AdjustHeight()
    {
        Vector2 labelRelativeSz = m_Text.relativeSize;
        float labelPixHeight = m_Text.transform.localScale.y * labelRelativeSz.y;

        Debug.Log(string.Format("RelativeSz: {0}, PixelHeight: {1}", labelRelativeSz, labelPixHeight));

        // Only the label height above the recorded minimum is added to the original background
        // height. Example: minimum 40, original 60 and label 70 give 60 + 30 = 90. A label of 40
        // or less leaves the scale as it is.
        if(labelPixHeight > m_MinHeight)
        {
            // m_TextBg.localScale.y == m_OrigBgHeight OR m_Background.transform.localScale.y
            Vector3 bgScale = m_Background.transform.localScale;

            bgScale.y = (m_OrigBgHeight + (labelPixHeight - m_MinHeight));
            Debug.Log(string.Format("bgScale.y: {0}; m_TextBg.localScale.y: {1}; m_OrigBgHeight: {2}", bgScale.y, m_TextBg.localScale.y, m_OrigBgHeight));

            m_Background.transform.localScale = bgScale;
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        
        // Hiding also resumes tracking, which is how download code that paused tracking gets it
        // back after ShowProgress(false).
        Singleton<NorvanorTrackingManager>.Instance.StartTracking();
    }

    private void OkClicked(GameObject btn)
    {
        Debug.Log("OK Button clicked");
        Hide();
    }

    public static void AdjustWidth(string msg, UILabel label, UISprite background, float minWidth)
    {
        // Each newline-separated row is measured alone. The widest row, in pixels via the label's
        // x scale, sets the background width, with minWidth as the floor. Example: rows of 120 and
        // 200 with minWidth 150 give 200; a single row of 90 gives 150.
        string[] rows = msg.Split('\n');
        float maxWidth = float.MinValue;

        for(int ii = 0; ii < rows.Length; ++ii)
        {
            Vector2 labelRelativeSz = label.font.CalculatePrintedSize(rows[ii], false, UIFont.SymbolStyle.None);
            float labelPixWidth = label.transform.localScale.x * labelRelativeSz.x;
            maxWidth = Mathf.Max(maxWidth, labelPixWidth);
        }

        Vector3 bgScale = background.transform.localScale;
        bgScale.x = maxWidth;
        bgScale.x = Mathf.Max(bgScale.x, minWidth);

        
        background.transform.localScale = bgScale;
    }

    public void UpdateProgress(float progress)
    {
        // Values go straight to the slider; callers pass fractions from 0 to 1.
        m_ProgressBar.sliderValue = progress;
    }
}

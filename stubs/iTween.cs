// Stand-in for iTween: Hash, and MoveTo, MoveBy, RotateTo and RotateBy that move the object over the frames.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// One running tween, a component on the object it moves. Easing is linear.
/// </summary>
public class iTween : MonoBehaviour
{
    private bool m_Rotate, m_By, m_Local, m_PingPong, m_Begun;
    private float m_Time, m_Delay, m_Elapsed;
    private string m_OnComplete;
    private Vector3 m_Amount, m_From, m_To;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hash[args[i]] = args[i + 1];
        }
        return hash;
    }

    public static void MoveTo(GameObject target, Hashtable args) { Add(target, args, false, false); }
    public static void MoveBy(GameObject target, Hashtable args) { Add(target, args, false, true); }
    public static void RotateTo(GameObject target, Hashtable args) { Add(target, args, true, false); }
    public static void RotateBy(GameObject target, Hashtable args) { Add(target, args, true, true); }

    private static float Number(Hashtable args, string key, float fallback)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
    }

    private static void Add(GameObject target, Hashtable args, bool rotate, bool by)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.m_Rotate = rotate;
        tween.m_By = by;
        // MoveBy always adds its amount to localPosition here, so the move follows the parent's
        // axes. iTween's MoveBy by default moves along the object's own axes.
        tween.m_Local = by || true.Equals(args["islocal"]);
        tween.m_Time = Number(args, "time", 1);
        tween.m_Delay = Number(args, "delay", 0);
        // Only "pingPong" is recognised. A loop type of "loop" is ignored, and the tween ends
        // after one pass, while iTween repeats it.
        tween.m_PingPong = "pingPong".Equals(args["loopType"]);
        tween.m_OnComplete = args["oncomplete"] as string;
        object target3 = args[rotate ? "rotation" : "position"];
        tween.m_Amount = target3 is Vector3 v ? v : new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0));
        if (by && rotate)
        {
            // RotateBy amounts are whole turns.
            tween.m_Amount = tween.m_Amount * 360f;
        }
    }

    private Vector3 Current()
    {
        if (m_Rotate)
        {
            return (m_Local ? transform.localRotation : transform.rotation).eulerAngles;
        }
        return m_Local ? transform.localPosition : transform.position;
    }

    private void Apply(Vector3 value)
    {
        if (m_Rotate && m_Local)
        {
            transform.localRotation = Quaternion.Euler(value);
        }
        else if (m_Rotate)
        {
            transform.rotation = Quaternion.Euler(value);
        }
        else if (m_Local)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    private void Update()
    {
        m_Elapsed += Time.deltaTime;
        if (m_Elapsed < m_Delay)
        {
            return;
        }
        if (!m_Begun)
        {
            m_Begun = true;
            m_From = Current();
            m_To = m_By ? m_From + m_Amount : m_Amount;
        }
        float t = m_Time > 0 ? (m_Elapsed - m_Delay) / m_Time : 1;
        if (m_PingPong)
        {
            Apply(Vector3.Lerp(m_From, m_To, Mathf.PingPong(t, 1)));
            return;
        }
        Apply(Vector3.Lerp(m_From, m_To, Math.Min(t, 1)));
        if (t >= 1)
        {
            if (m_OnComplete != null)
            {
                gameObject.SendMessage(m_OnComplete, SendMessageOptions.DontRequireReceiver);
            }
            Destroy(this);
        }
    }
}

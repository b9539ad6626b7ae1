/*
 * Extension shortcuts for Unity UI elements: text colour comes from the SDK's Tools.GetColor255, and
 * image alpha can be given on a 0–255 or a 0–1 scale. The position helpers read, set or swap
 * anchored positions. They work only when the element's transform is a RectTransform, and they log
 * an error instead of throwing when it is not.
 */
using EVVANOR;
using UnityEngine;
using UnityEngine.UI;

public static class ExtendClass
{
    public static void SetColor(this Text Text,int r,int g,int b, int a)
    {
        Text.color = Tools.GetColor255(r, g, b, a);
    }

    public static void SetActive(this Graphic componet, bool active)
    {
        if (componet.gameObject == null)
        {
            Debug.Log("");
        }
        componet.gameObject.SetActive(active);
    }

    /// <summary>
    /// Values above 255 are clamped first and then mapped to 0–1. For example, 128 gives about
    /// 0.502, 300 gives 1, and 0 or any negative value gives 0.
    /// </summary>
    public static void SetAlpha255(this Image obj, int value)
    {
        var c = obj.color;

        if(value > 255)
        {
            value = 255;
        }

        c.a = value / 255f;

        if(value  <= 0)
        {
            c.a = 0;
        }
        obj.color = c;
    }
    
    /// <summary>
    /// Uses the same clamping on the 0–1 scale, so 1.5 becomes 1 and -0.2 becomes 0.
    /// </summary>
    public static void SetAlpha(this Image obj,float value)
    {
        var c = obj.color;

        if (value > 1)
        {
            value = 1;
        }

        c.a = value;

        if (value <= 0)
        {
            c.a = 0;
        }
        obj.color = c;
    }
    
    /// <summary>
    /// Find takes a path separated by slashes, relative to this transform. If nothing matches,
    /// default(T) is returned instead of throwing.
    /// </summary>
    public static T GetComponent<T>(this Transform obj, string path)
    {
        T target;

        var temp = obj.Find(path);

        if(temp != null)
        {
            target = temp.gameObject.GetComponent<T>();
        }
        else
        {
            target = default(T);
        }
        
        return target;
    }

    /// <summary>
    /// Returns true only for null or a zero-length string, so a string of spaces counts as not
    /// null.
    /// </summary>
    public static bool IsNull(this string str)
    {
        if (str == null || str.Length <= 0)
        {
            return true;
        }

        return false;
    }

    public static void SetUIPositionAn(this Graphic componet, Vector2 vec2)
    {
        var rt = componet.gameObject.transform as RectTransform;

        if (rt != null)
        {
            rt.anchoredPosition = vec2;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
    }

    /// <summary>
    /// Vector2.zero is also returned when there is no RectTransform, so apart from the logged error
    /// a caller cannot tell that case from a real zero position.
    /// </summary>
    public static Vector2 GetUIPositionAn(this Graphic componet)
    {
        var rt = componet.gameObject.transform as RectTransform;

        if (rt != null)
        {
            return rt.anchoredPosition;
        }
        else
        {
            Debug.LogError("Not have RectTransform");
        }
        

        return Vector2.zero;
    }

    /// <summary>
    /// This is not an extension method, so it is called as ExtendClass.SwapUIPositionAn. If either
    /// element lacks a RectTransform, neither position changes.
    /// </summary>
    public static void SwapUIPositionAn(Graphic componet1, Graphic componet2)
    {
        var rt1 = componet1.gameObject.transform as RectTransform;
        var rt2 = componet2.gameObject.transform as RectTransform;

        if (rt1 != null && rt2 != null)
        {
            // The first position is held here so it can still be used after rt1 is overwritten.
            var pos = rt1.anchoredPosition;

            rt1.anchoredPosition = rt2.anchoredPosition;
            rt2.anchoredPosition = pos;
        }
        else
        {
            Debug.LogError("Swap Error!  Not have RectTransform");
        }
    }

    /// <summary>
    /// Returns null when the object has a plain Transform.
    /// </summary>
    public static RectTransform GetRectTransform(this GameObject obj)
    {
        return obj.transform as RectTransform;
    }
}

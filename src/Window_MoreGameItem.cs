/*
 * Holds one game's store links, preview sprite and ID for a list entry, shows its position and
 * passes button clicks to whichever owner set OnClickCall.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using System;

public class Window_MoreGameItem : MonoBehaviour
{
    public string m_GameName;
    public string m_IOSUrl;
    public string m_GooglePlayUrl;
    public string m_TapTapUrl;
    public string m_3839Url;
    public string m_Url;
    public Sprite m_BigSprite;
    public int m_ID;
    [HideInInspector]
    public int m_Index;

    // Start is called before the first frame update
    void Start()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnClick);
    }

    public void SetIndex(int index)
    {
        m_Index = index;
        // The index is zero-based, so index 0 shows "#1".
        transform.Find("Text").GetComponent<Text>().text = "#" + (index + 1);
    }

    public Action<Window_MoreGameItem> OnClickCall;

    public void OnClick()
    {
        // Nothing happens when no owner has set the callback.
        OnClickCall?.Invoke(this);
    }
}

/*
 * Runs a logo splash: ShowLogo stores the finish callback in a static field and spawns the prefab
 * from Resources. Start fades the background in over one second and then plays the shine. Once the
 * shine ends, it waits 0.8 seconds and calls that callback. RemoveLogo fades the logo and badge
 * out over 0.8 seconds and then destroys the object; it needs Start to have run first.
 */
using DG.Tweening;
using P_UIEffect;
using UnityEngine;
using UnityEngine.UI;

public class LogoTransition : MonoBehaviour
{
    private UIShiny m_shiny;

    private Image m_LogoImage;

    private Image m_TapTapImage;

    private CanvasGroup m_CanvasGroup;
    /// <summary>
    /// 动画结束回调
    /// </summary>

    private System.Action OnEnd;

    private Sprite logoSpr = null;

    private bool TapTapShow = false;

    /// <summary>
    /// Set in Start and cleared only after the fade-out, so RemoveLogo fails if called before Start
    /// or a second time.
    /// </summary>
    private static LogoTransition m_LogoTransition;

    /// <summary>
    /// Static, so a later ShowLogo call replaces the callback of any splash still waiting.
    /// </summary>
    public static System.Action OnAnimationEnd;


    /// <summary>
    /// 动画结束回调，测试用
    /// </summary>
    void Test()
    {
        ShowLogo(() => { CheckResLoad(); }, null, true);
    }


    void CheckResLoad()
    {

        RemoveLogo();
    }

    /// <summary>
    /// 显示Logo
    /// </summary>
    public static void ShowLogo(System.Action onAnimationEnd, Sprite logoSpr = null, bool TapTapShow = false)
    {
        OnAnimationEnd = onAnimationEnd;
        LogoTransition a = Instantiate(Resources.Load<GameObject>("LogoTransition/Prefabs/LogoTransition")).GetComponent<LogoTransition>();
        // Start runs after these assignments, so it sees the sprite and badge flag.
        a.logoSpr = logoSpr;
        a.TapTapShow = TapTapShow;
    }

    void Start()
    {
        m_LogoTransition = this;
        m_CanvasGroup = transform.Find("Bg").gameObject.GetComponent<CanvasGroup>();
        m_LogoImage = transform.Find("Bg/Logo").gameObject.GetComponent<Image>();
        m_shiny = transform.Find("Bg/Logo").gameObject.GetComponent<UIShiny>();

        m_TapTapImage = transform.Find("Bg/TapTap").gameObject.GetComponent<Image>();

        m_CanvasGroup.DOFade(1f, 1f).OnComplete(ShowLight);

        if (logoSpr != null)
        {
            m_LogoImage.sprite = logoSpr;
            m_LogoImage.SetNativeSize();
        }

        m_TapTapImage.gameObject.SetActive(TapTapShow);
    }

    void ShowLight()
    {
        m_shiny.Play(() => { StartWindow(); });
    }

    public void StartWindow()
    {
        DelayStart(0.8f, () => { if (OnAnimationEnd != null) { OnAnimationEnd(); } });


    }


    /// <summary>
    /// 删除Logo
    /// </summary>
    public static void RemoveLogo()
    {
        if (m_LogoTransition.m_TapTapImage != null)
        { m_LogoTransition.m_TapTapImage.DOFade(0f, 0.8f); }

        // Only the logo fade's completion destroys the object; the badge fade has the same length
        // and runs alongside it.
        m_LogoTransition.m_LogoImage.DOFade(0f, 0.8f).OnComplete(() => { GameObject.Destroy(m_LogoTransition.gameObject); m_LogoTransition = null; });


    }



    #region Tool

    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    System.Collections.IEnumerator Delay(float Time, System.Action Action)
    {

        yield return new WaitForSeconds(Time);
        Action();
    }


    #endregion


}

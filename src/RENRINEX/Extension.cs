/*
 * Extension helpers for UI: localized text and sprites through LanguageManager, DOTween fades and
 * a scrambled check mark for Image and Text, instant alpha and color setters, sprite loading from
 * an asset bundle, child removal, anchored-position setters, color building, string-to-int parsing
 * and a Blink starter. Most of them check the target for null and log a warning instead of
 * throwing. The fade and color helpers first call DOComplete, which jumps any tween still running
 * on the same target to its end so it cannot overwrite the new value. The fade helpers return the
 * new Tweener, or null when the target is null.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace RENRINEX
{
    public static class Extension
    {
        /// <summary>
        /// The lookup key is the enum's numeric value as a string; the warning fires when the
        /// returned text equals the enum member's name.
        /// </summary>
        public static void SetText(this Text Text, TextID TextId)
        {
            if (Text != null)
            {
                string text = LanguageManager.GetText(((int)TextId).ToString());
                Text.text = text;
                if (text == TextId.ToString())
                {
                    Debug.LogWarning(string.Format(Text.gameObject.name + "  ID = \"{0}\" 没有多语言", TextId));
                }
            }
        }

        /// <summary>
        /// The warning fires when the lookup returns the key itself unchanged.
        /// </summary>
        public static void SetText(this Text Text, string TextId)
        {
            if (Text != null)
            {
                string text = LanguageManager.GetText(TextId);
                Text.text = text;
                if (text == TextId)
                {
                    Debug.LogWarning(string.Format(Text.gameObject.name + "  ID = \"{0}\" 没有多语言", TextId));
                }
            }
        }

        /// <summary>
        /// Uses the same numeric-string key scheme as the TextID overload; a null Image is ignored
        /// without a warning.
        /// </summary>
        public static void SetSpriteText(this Image Image, SpriteTextId SpriteId)
        {
            if (Image != null)
            {
                Image.sprite = LanguageManager.Instance.GetSpriteText(((int)SpriteId).ToString());
            }
        }

        /// <summary>
        /// Fades to fully opaque over one second.
        /// </summary>
        public static Tweener Show(this Image Image)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                tweener = Image.DOFade(1, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Show Image Is NULL!");
            }

            return tweener;
        }


        /// <summary>
        /// The same as Show, but over showTime seconds.
        /// </summary>
        public static Tweener Show(this Image Image, float showTime)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                tweener = Image.DOFade(1, showTime);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Show Image Is NULL!");
            }

            return tweener;
        }


        /// <summary>
        /// Fades to the given alpha, expected in 0..1, over one second; for example 0.5 leaves the
        /// image half transparent.
        /// </summary>
        public static Tweener ShowTranslucent(this Image Image, float translucent)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                tweener = Image.DOFade(translucent, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("ShowTranslucent Image Is NULL!");
            }

            return tweener;
        }

        public static Tweener Hide(this Image Image)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                tweener = Image.DOFade(0, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Hide Image Is NULL!");
            }

            return tweener;
        }

        /// <summary>
        /// raycastTarget is set immediately, not at the end of the fade, so Show(false) fades in an
        /// image that already ignores pointer hits.
        /// </summary>
        public static Tweener Show(this Image Image, bool RaycastTarget)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                Image.raycastTarget = RaycastTarget;
                tweener = Image.DOFade(1, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Show Image Is NULL!->" + RaycastTarget);
            }

            return tweener;
        }

        /// <summary>
        /// raycastTarget is applied at once, before the fade to 0 runs.
        /// </summary>
        public static Tweener Hide(this Image Image, bool RaycastTarget)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                Image.raycastTarget = RaycastTarget;
                tweener = Image.DOFade(0, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Hide Image Is NULL!->" + RaycastTarget);
            }

            return tweener;
        }

        /// <summary>
        /// The same as Hide, but over showTime seconds.
        /// </summary>
        public static Tweener Hide(this Image Image, float showTime)
        {
            Tweener tweener;
            if (Image != null)
            {
                Image.DOComplete();
                tweener = Image.DOFade(0, showTime);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("SetDelay Hide Image Is NULL!");
            }

            return tweener;
        }
        /// <summary>
        /// The instant version: no tween runs, and DOComplete first stops a running fade from
        /// restoring the alpha later.
        /// </summary>
        public static void InVisiable(this Image Image)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Color c = Image.color;
                c.a = 0;
                Image.color = c;
            }
            else
            {
                Debug.LogWarning("InVisiable Hide Image Is NULL!");
            }
        }
        public static void InVisiable(this Image Image, bool RaycastTarget)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Color c = Image.color;
                c.a = 0;
                Image.color = c;
                Image.raycastTarget = RaycastTarget;
            }
            else
            {
                Debug.LogWarning("InVisiable Hide Image Is NULL! RaycastTarget");
            }
        }
        
        /// <summary>
        /// Sets alpha directly to shadow, which is expected in the 0..1 range of Color.
        /// </summary>
        public static void Shadow(this Image Image, float shadow)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Color c = Image.color;
                c.a = shadow;
                Image.color = c;
            }
            else
            {
                Debug.LogWarning("Shadow Image Is NULL!");
            }
        }

        /// <summary>
        /// Replaces the whole color, alpha included.
        /// </summary>
        public static void ShowColour(this Image Image, Color color)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Image.color = color;
            }
            else
            {
                Debug.LogWarning("ShowColour Image Is NULL!");
            }
        }

        public static void Visiable(this Image Image)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Color c = Image.color;
                c.a = 1;
                Image.color = c;
            }
            else
            {
                Debug.LogWarning("Visiable Image Is NULL!");
            }
        }

        public static void Visiable(this Image Image, bool RaycastTarget)
        {
            if (Image != null)
            {
                Image.DOComplete();
                Color c = Image.color;
                c.a = 1;
                Image.color = c;
                Image.raycastTarget = RaycastTarget;
            }
            else
            {
                Debug.LogWarning("Visiable Image Is NULL! RaycastTarget");
            }
        }

        /// <summary>
        /// A call to Show() with no arguments resolves to this overload, because the bool overload
        /// has no default value.
        /// </summary>
        public static Tweener Show(this Text Text, float duration = 1)
        {
            Tweener tweener;
            if (Text != null)
            {
                Text.DOComplete();
                tweener = Text.DOFade(1, duration);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Show Text Is NULL!");
            }

            return tweener;
        }

        public static Tweener Hide(this Text Text, float duration = 1)
        {
            Tweener tweener;
            if (Text != null)
            {
                Text.DOComplete();
                tweener = Text.DOFade(0, duration);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Hide Text Is NULL!");
            }

            return tweener;
        }

        /// <summary>
        /// raycastTarget changes at once, while the fade to 1 takes one second.
        /// </summary>
        public static Tweener Show(this Text Text, bool RaycastTarget)
        {
            Tweener tweener;
            if (Text != null)
            {
                Text.DOComplete();
                Text.raycastTarget = RaycastTarget;
                tweener = Text.DOFade(1, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Hide Text Is NULL!");
            }

            return tweener;
        }

        public static Tweener Hide(this Text Text, bool RaycastTarget)
        {
            Tweener tweener;
            if (Text != null)
            {
                Text.DOComplete();
                Text.raycastTarget = RaycastTarget;
                tweener = Text.DOFade(0, 1);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("Hide Text Is NULL! RaycastTarget");
            }

            return tweener;
        }

        public static void InVisiable(this Text Text)
        {
            if (Text != null)
            {
                Text.DOComplete();
                Color c = Text.color;
                c.a = 0;
                Text.color = c;
            }
            else
            {
                Debug.LogWarning("InVisiable Text Is NULL!");
            }
        }

        public static void Visiable(this Text Text)
        {
            if (Text != null)
            {
                Text.DOComplete();
                Color c = Text.color;
                c.a = 1;
                Text.color = c;
            }
            else
            {
                Debug.LogWarning("Visiable Text Is NULL!");
            }
        }

        /// <summary>
        /// Scrambles the text into a single check mark over 0.5 s; true is DOTween's
        /// richTextEnabled flag, and ScrambleMode.All draws the scramble from all character sets.
        /// </summary>
        public static Tweener PasswordRight(this Text Text)
        {
            Tweener tweener;
            if (Text != null)
            {
                Text.DOComplete();
                tweener = Text.DOText("✓", 0.5f, true, ScrambleMode.All);
            }
            else
            {
                tweener = null;
                Debug.LogWarning("PasswordRight Text Is NULL!");
            }

            return tweener;
        }

        /// <summary>
        /// Loads from the renrinex_textures bundle; if the load returns null, the old sprite stays
        /// and nothing is logged.
        /// </summary>
        public static void SetSprite(this Image obj, string srcImage)
        {
            if (obj != null)
            {
                if (!string.IsNullOrEmpty(srcImage))
                {
                    var sprite = AssetBundleManager.Instance.LoadAsset<Sprite>(AssetBundleNames.renrinex_textures, srcImage);
                    if (sprite != null)
                    {
                        obj.sprite = sprite;
                    }
                }
                else
                {
                    Debug.LogWarning("Image Name Is NULL!");
                }
            }
            else
            {
                Debug.LogWarning("Image Is NULL!");
            }
        }

        /// <summary>
        /// Destroys every direct child with this name, not just the first. Unity defers Destroy to
        /// the end of the frame, so childCount and the indices stay stable during the loop.
        /// </summary>
        public static void RemoveChild(this Transform tf, string childName)
        {
            for (int i = 0; i < tf.childCount; i++)
            {
                GameObject go = tf.GetChild(i).gameObject;
                if (go.name == childName)
                {
                    UnityEngine.Object.Destroy(go);
                }
            }
        }

        /// <summary>
        /// Destroys every direct child, walking from the last index down to 0.
        /// </summary>
        public static void RemoveAllChild(this Transform tf)
        {
            for (int i = tf.childCount - 1; i > -1; --i)
            {
                var go = tf.GetChild(i).gameObject;
                UnityEngine.Object.Destroy(go);
            }
        }

        /// <summary>
        /// Changes only x and keeps the current y.
        /// </summary>
        public static void SetX(this RectTransform rt, float x)
        {
            if (rt != null)
            {
                rt.anchoredPosition = new Vector2(x, rt.anchoredPosition.y);
            }
        }

        public static void SetY(this RectTransform rt, float y)
        {
            if (rt != null)
            {
                rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, y);
            }
        }

        /// <summary>
        /// Maps 0..255 to alpha; for example 128 gives about 0.502. Unlike the other Image helpers,
        /// there is no null check.
        /// </summary>
        public static void SetAlpha(this Image obj, int value)
        {
            Color c = obj.color;
            c.a = value / 255f;
            if (value == 0)
            {
                c.a = 0f;
            }

            obj.color = c;
        }

        /// <summary>
        /// Channels are in 0..255 and a defaults to 255, which is opaque; for example (255,128,0)
        /// gives (1, 0.502, 0, 1).
        /// </summary>
        public static void SetColor(this Graphic graphic, int r, int g, int b, int a = 255)
        {
            graphic.color = GetColor(r, g, b, a);
        }

        /// <summary>
        /// Starts from white only to obtain a Color value; all four channels are then overwritten.
        /// </summary>
        public static Color GetColor(float r, float g, float b, float a)
        {
            Color c = Color.white;
            c.r = r;
            c.g = g;
            c.b = b;
            c.a = a;
            return c;
        }

        /// <summary>
        /// Returns -1 for null or empty input. A failed int.TryParse sets r to 0, so "abc" yields
        /// 0, not -1.
        /// </summary>
        public static int ToInt(this string str)
        {
            int r = -1;
            if (!string.IsNullOrEmpty(str))
                int.TryParse(str, out r);
            return r;
        }

        /// <summary>
        /// SetColor passes ints, so this overload is chosen and each channel is divided by 255.
        /// </summary>
        public static Color GetColor(int r, int g, int b, int a)
        {
            return GetColor(r / 255f, g / 255f, b / 255f, a / 255f);
        }


        /// <summary>
        /// Reuses an existing Blink on the object or adds one, so repeated calls restart the same
        /// component.
        /// </summary>
        public static Blink RunBlink(this Graphic img, float duration, int blinks, System.Action onEndAction = null)
        {
            var blink = img.gameObject.GetComponent<Blink>();
            if (blink == null)
                blink = img.gameObject.AddComponent<Blink>();

            blink.StartBlink(duration, blinks, onEndAction);

            return blink;
        }

    }
}

// Stand-in for UnityEngine.UI's Graphic, Image, Text and mesh types (Unity engine, not on this machine): holders of what the code sets.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [field: SerializeField] public virtual Color color { get; set; } = Color.white;
        [field: SerializeField] public virtual bool raycastTarget { get; set; } = true;
        [SerializeField] Material m_Material;

        public RectTransform rectTransform => transform as RectTransform;

        // Unity hands out a shared default material when none is set; here each graphic gets its own on first use.
        public virtual Material material
        {
            get { if (m_Material == null) m_Material = new Material(Shader.Find("UI/Default")); return m_Material; }
            set => m_Material = value;
        }

        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        [field: SerializeField] public Sprite sprite { get; set; }
        [SerializeField] float m_FillAmount = 1f;
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }

        public override void SetNativeSize()
        {
            if (sprite != null && sprite.rect.width > 0 && rectTransform != null) rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class Text : MaskableGraphic
    {
        [field: SerializeField] public virtual string text { get; set; } = "";
        [field: SerializeField] public int fontSize { get; set; } = 14;

        // A plain estimate: half the font size for a narrow (ASCII) character, the full size for any other, one font size per line.
        public float preferredWidth
        {
            get
            {
                float w = 0;
                foreach (string line in (text ?? "").Split('\n'))
                {
                    float lw = 0;
                    foreach (char c in line) lw += c < 128 ? fontSize * 0.5f : fontSize;
                    w = Math.Max(w, lw);
                }
                return w;
            }
        }

        public float preferredHeight => (text ?? "").Split('\n').Length * fontSize;
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Verts = new List<UIVertex>();
        public int currentVertCount => m_Verts.Count;
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Verts[i];
    }
}

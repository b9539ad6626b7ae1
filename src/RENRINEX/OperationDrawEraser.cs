/*
 * A scratch or paint surface. It keeps a working copy of the Image's sprite texture, stamps brush
 * shapes into it while the pointer is held, and feeds it to the material's _RendTex. On pointer up
 * it sums the copy's alpha and compares it with the sprite's total alpha to decide completion,
 * then saves the flag and runs the base completion sequence. In Draw mode the copy starts
 * transparent and strokes restore the sprite's pixels; in Eraser mode it starts as the sprite and
 * strokes clear alpha.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RENRINEX
{
    public class OperationDrawEraser : OperationBase, IPointerDownHandler, IPointerUpHandler
    {
        protected delegate void DrawShapeDelegate(Vector2 position);

        /// <summary>
        /// Writes one pixel of m_nowTex from the given source colour; it is bound to Draw or
        /// Eraser.
        /// </summary>
        protected delegate void DrawTypeDelegate(ref int x, ref int y, Color color);

        public enum DrawShape
        {
            Diamond,
            Circle
        }

        public enum DrawType
        {
            Eraser,
            Draw
        }

        protected Vector2 m_startPos = Vector2.zero;
        protected Vector2 m_endPos = Vector2.zero;
        public DrawType m_DrawType = DrawType.Eraser;
        public DrawShape m_DrawShape = DrawShape.Circle;
        /// <summary>
        /// Brush diameter in texture pixels; the default 80 gives a radius of 40 and a squared
        /// radius of 1600.
        /// </summary>
        public int m_BrushScale = 80;//笔刷大小
        /// <summary>
        /// With 0.75, Eraser mode completes once the remaining alpha falls below 25% of the
        /// sprite's total, and Draw mode once it exceeds 75%.
        /// </summary>
        public float m_CompleteRate = 0.75f;//擦除达到75%需求判定算完成

        public Image m_Image;//擦除的图片
        public Texture2D m_regionTex; //拆分区域的擦除图
        protected Texture2D m_nowTex; //当前擦除图
        protected RectTransform m_trans; //擦除背景
        protected Canvas m_canvas; //画布 
        protected bool m_isEnter;
        protected int m_radius = 0; //笔刷半径
        protected int m_halfRadius = 0; //笔刷半径的一半
        protected int m_sqrtRadius = 0; //比较距离 画圆
        protected float m_maxAlpha = 0;//总遮罩透明度相加
        protected Vector2 m_Ratio;
        protected Vector2 m_halfSizedelta;
        protected DrawShapeDelegate m_DrawShapeMethod; //画笔代理
        protected DrawTypeDelegate m_DrawTypeMethod; //擦除图片代理

        protected Window_Bag m_Bag;
        /// <summary>
        /// Replaces OperationBase.Init without calling it, so the base's animation component
        /// lookups and m_AfterInit calls don't run. m_AnimCom and m_UnityAnimCom therefore stay
        /// null, and CompleteTween takes the path without animation.
        /// </summary>
        public override void Init()
        {
            // Marked started, so the mission's start-up pass doesn't build the texture (and its alpha sum) twice.
            m_Init = true;
            m_Bag = WindowManager.Instance.GetWindow<Window_Bag>(WindowName.Window_Bag);
            if (m_Value == 1)
            {
                Complete();
            }
            else
            {
                InitTex();
            }
        }

        public virtual void OnPointerDown(PointerEventData data)
        {
            // A finished operation ignores input, and the item check also shows its failure
            // feedback.
            if (m_Value == 1 || !IsNeedItemSelect())
            {
                return;
            }

            //当鼠标按下后 获取当前位置 与需要画的颜色 
            if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_startPos))
            {
                m_isEnter = true;
                // Stamps immediately, so a tap without movement still draws.
                m_DrawShapeMethod(m_startPos);
            }
        }

        public virtual void OnPointerUp(PointerEventData data)
        {
            if (m_Value == 1 || !m_Bag.IsSelect(m_NeedSelectItem.m_NeedSelectItemName))
            {
                return;
            }

            m_isEnter = false;
            // Sums alpha over every pixel, which is a full-texture pass on each release.
            float count = 0;
            //计算像素
            for (var i = 0; i < m_nowTex.width; i++)
            {
                for (var j = 0; j < m_nowTex.height; j++)
                {
                    count += m_nowTex.GetPixel(i, j).a;
                }
            }

            var reached = false;
            // Example with m_maxAlpha 1000 and rate 0.75: Draw mode needs a count above 750, and
            // Eraser mode needs a count below 250.
            if (m_DrawType == DrawType.Draw)
            {
                //绘制 Alpha不断增大 只要判定总和大于覆盖率
                if (count / m_maxAlpha > m_CompleteRate)
                {
                    reached = true;
                }
            }
            else
            {
                //擦除 Alpha不断减少 只要判定总和小于覆盖率
                if (count / m_maxAlpha < 1 - m_CompleteRate)
                {
                    reached = true;
                }
            }

            if (reached)
            {
                // The bag changes are CompleteEnd's, through GetDeleteItem.
                m_Value = 1;
                CompleteTween();
            }
        }

        /// <summary>
        /// In Draw mode the material is pointed at the full sprite texture so the result shows as
        /// completely drawn; in Eraser mode the Image is hidden. Complete does the same for the
        /// restored state.
        /// </summary>
        public override void CompleteTween(Action callBack = null)
        {
            base.CompleteTween(callBack);
            if (m_DrawType == DrawType.Draw)
            {
                m_Image.material.SetTexture("_RendTex", m_regionTex);
            }
            else
            {
                m_Image.enabled = false;
            }
        }

        public override void Complete()
        {
            base.Complete();
            if (m_DrawType == DrawType.Draw)
            {
                m_Image.material.SetTexture("_RendTex", m_regionTex);
            }
            else
            {
                m_Image.enabled = false;
            }
        }

        //初始化数据
        public void InitTex()
        {
            // Integer division, so an odd m_BrushScale such as 81 also gives a radius of 40.
            m_radius = m_BrushScale / 2;
            m_halfRadius = m_radius / 2;
            m_sqrtRadius = m_radius * m_radius;
            m_trans = transform as RectTransform;
            // The stamp methods add this half size to local positions, treating the rect's centre
            // as origin, to get coordinates from its bottom-left corner.
            m_halfSizedelta = m_trans.sizeDelta / 2;
            m_canvas = UIRoot.Instance.m_Canvas;
            //笔刷类型代理
            if (m_DrawShape == DrawShape.Circle)
            {
                m_DrawShapeMethod = DrawCircle;
            }
            else
            {
                m_DrawShapeMethod = DrawDiamond;
            }

            //绘制代理
            DrawTypeDelegate function;
            // The initial fill uses the opposite operation to the brush: Draw mode starts with a
            // fully transparent copy, and Eraser mode starts with an exact copy.
            if (m_DrawType == DrawType.Draw)
            {
                m_DrawTypeMethod = Draw;
                function = Eraser;
            }
            else
            {
                m_DrawTypeMethod = Eraser;
                function = Draw;
            }

            m_Image = GetComponent<Image>();
            m_regionTex = m_Image.sprite.texture; //原始贴图 用作擦除复制用
            // Texture pixels per rect unit; for example, a 512-pixel-wide texture on a 256-wide
            // rect gives 2.
            m_Ratio = new Vector2(m_regionTex.width / m_trans.sizeDelta.x, m_regionTex.height / m_trans.sizeDelta.y);
            m_nowTex = new Texture2D(m_regionTex.width, m_regionTex.height, TextureFormat.RGBA32, false); //和原始图一样大小

            for (var i = 0; i < m_regionTex.width; i++)
            {
                for (var j = 0; j < m_regionTex.height; j++)
                {
                    var color = m_regionTex.GetPixel(i, j); //获取原始像素 取Alpha用
                    // Total alpha of the source sprite, which is the denominator of the completion
                    // ratio.
                    m_maxAlpha += color.a; //赋值最大Alpha总和
                    function(ref i, ref j, color); //擦除-> 给Alpha赋值0 或 正常绘制 当前UI的Alpha不变
                }
            }

            // Apply uploads the SetPixel writes before the texture is bound to the material.
            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex);
        }


        /// <summary>
        /// While the pointer is held, each frame stamps at the pointer and at the midpoint from the
        /// previous position, so quick moves leave fewer gaps. These stamps always use DrawDiamond.
        /// </summary>
        protected void Update()
        {
            if (m_isEnter)
            {
                //如果按住不动 就自动擦除 有时候擦除像素的时候有没有 擦到而过那一部分像素 所以，需要补满 划分所需涂鸦的像素之间路线
                if (RectTransformUtility.ScreenPointToLocalPointInRectangle(m_trans, Input.mousePosition, m_canvas.worldCamera, out m_endPos))
                {
                    //擦除
                    DrawDiamond(m_endPos);
                    var mid = (m_startPos + m_endPos) / 2;
                    DrawDiamond(mid);
                }

                m_startPos = m_endPos;
            }
        }

        /// <summary>
        /// A Texture2D created with new isn't released by garbage collection, so the working copy
        /// is destroyed here.
        /// </summary>
        protected virtual void OnDestroy()
        {
            if (m_nowTex != null)
            {
                Destroy(m_nowTex);
                m_nowTex = null;
            }
        }

        #region Circle

        private void DrawCircle(Vector2 position)
        {
            // Example: with rect width 256 and ratio 2, local x 0 gives (0 + 128) × 2 = pixel 256.
            int x = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x); //获取比例计算当前图片的像素位置
            int y = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y); //获取比例计算当前图片的像素位置
            int width = m_nowTex.width - 1; //图片宽度
            for (var w = -m_radius; w <= m_radius; w++)
            {
                int widthPos = x + w;
                // Stamps only reach columns 1 to width − 2 and rows 1 to height − 1. Because w
                // rises, the first column past the edge ends the loop.
                if (widthPos >= width) //设置边界 不要超了 不然报错
                {
                    break;
                }

                if (widthPos > 0) //设置边界 = 0不要到了 不然报错
                {
                    for (var h = -m_radius; h <= m_radius; h++) //开始画图 
                    {
                        // The strict less-than keeps points at exactly the radius out of the
                        // circle.
                        if (w * w + h * h < m_sqrtRadius) //如果中心点没有超过 笔刷半径距离才执行
                        {
                            int heightPos = y + h;
                            if (heightPos >= m_nowTex.height) //设置边界 不要超了 不然报错
                            {
                                break;
                            }

                            if (heightPos > 0) //设置边界 = 0不要到了 不然报错
                            {
                                m_DrawTypeMethod(ref widthPos, ref heightPos, m_regionTex.GetPixel(widthPos, heightPos));
                            }
                        }
                    }
                }
            }

            // Applies and rebinds after every stamp so the change shows at once.
            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex); //让此图像覆盖在image上面
        }

        #endregion

        #region Diamond

        /// <summary>
        /// Covers the full (2r+1)-pixel square around the point with no distance test; a radius of
        /// 40 gives 81×81 pixels before clipping.
        /// </summary>
        private void DrawDiamond(Vector2 position)
        {
            int x = (int)((position.x + m_halfSizedelta.x) * m_Ratio.x);
            int y = (int)((position.y + m_halfSizedelta.y) * m_Ratio.y);
            int width = m_nowTex.width - 1; //图片宽度
            for (var i = x - m_radius; i <= x + m_radius; i++)
            {
                for (var j = y - m_radius; j <= y + m_radius; j++)
                {
                    if (i >= width || j >= m_nowTex.height)
                    {
                        break;
                    }

                    if (i > 0 && j > 0)
                    {
                        m_DrawTypeMethod(ref i, ref j, m_regionTex.GetPixel(i, j));
                    }
                }
            }

            m_nowTex.Apply();
            m_Image.material.SetTexture("_RendTex", m_nowTex);
        }

        #endregion

        private void Draw(ref int x, ref int y, Color color)
        {
            m_nowTex.SetPixel(x, y, color);
        }

        private void Eraser(ref int x, ref int y, Color color)
        {
            // Keeps the source RGB but sets alpha to zero, so the pixel turns transparent.
            color.a = 0; //画笔范围处改为 透明度为 0 当前颜色根据原始图确定
            m_nowTex.SetPixel(x, y, color);
        }
    }
}

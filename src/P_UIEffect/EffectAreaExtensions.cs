/*
 * Builds the rectangle that a UI effect is mapped over, chosen by the effect area mode: the
 * graphic's RectTransform rect, a fixed unit rect, or the bounding box of the mesh's current
 * vertices. If a positive aspect ratio is given, one side of that rectangle is then resized to
 * match it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace P_UIEffect
{
	public static class EffectAreaExtensions
	{
		/// <summary>
		/// Fixed rectangle at the origin with width and height 1, returned as is for the Character
		/// mode.
		/// </summary>
		private static readonly Rect rectForCharacter = new Rect( 0, 0, 1, 1 );


		public static Rect GetEffectArea( this EffectArea area, VertexHelper vh, Graphic graphic, float aspectRatio = -1)
		{
			var corners = new Rect();

			switch ( area )
			{
				case EffectArea.RectTransform:
					corners = graphic.rectTransform.rect;
					break;

				case EffectArea.Character:
					corners = rectForCharacter;
					break;

				case EffectArea.Fit:
                    var vertice = new UIVertex();
					// Starting min at MaxValue and max at MinValue lets the first vertex set both
					// bounds; with zero vertices the rect stays inverted, with xMin greater than
					// xMax.
					corners.xMin = corners.yMin = float.MaxValue;
					corners.xMax = corners.yMax = float.MinValue;
					for ( int i = 0; i < vh.currentVertCount; i++ )
					{
						vh.PopulateUIVertex( ref vertice, i );
						corners.xMin = Mathf.Min( corners.xMin, vertice.position.x );
						corners.yMin = Mathf.Min( corners.yMin, vertice.position.y );
						corners.xMax = Mathf.Max( corners.xMax, vertice.position.x );
						corners.yMax = Mathf.Max( corners.yMax, vertice.position.y );
					}
					break;

				default:
					corners = graphic.rectTransform.rect;
					break;
			}

			// The default of -1 skips this. Otherwise the shorter side is recomputed from the
			// longer one and x and y stay put: 100x200 at ratio 0.5 gives width 200*0.5=100, and
			// 200x100 at ratio 2 gives height 200/2=100.
			if ( 0 < aspectRatio)
			{
				if ( corners.width < corners.height)
				{
					corners.width = corners.height * aspectRatio;
				} else
				{
					corners.height = corners.width / aspectRatio;
				}
			}

			return corners;
		}
	}
}

/*
 * Copies the RectTransform's world-space rectangle into the shader floats _MinX, _MinY, _MaxX and
 * _MaxY, and copies it again whenever the rect's dimensions change.
 */
using UnityEngine;  
using UnityEngine.UI;

namespace RENRINEX
{
    public class ParticleMask : MonoBehaviour
    {
        public Material m_Material; 
       public void Init()
        {
            Vector3[] corners= new Vector3[4];

            (this.transform as RectTransform).GetWorldCorners(corners);


            // GetWorldCorners fills bottom-left, top-left, top-right and bottom-right, so index 0
            // holds the minimum and index 2 the maximum.
            float left = corners[0].x;
            float bottom = corners[0].y;
            float right = corners[2].x;
            float top = corners[2].y;
            m_Material.SetFloat("_MinX",left);
            m_Material.SetFloat("_MinY",bottom);
            m_Material.SetFloat("_MaxX",right);
            m_Material.SetFloat("_MaxY",top);

        }

        private void OnRectTransformDimensionsChange() 
        {
           Init();
        }   


    }




}

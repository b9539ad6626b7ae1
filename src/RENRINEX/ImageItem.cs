/*
 * Component that holds a single string, m_StrName, on its GameObject.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class ImageItem : MonoBehaviour
    {
        public string m_StrName;
    }
}

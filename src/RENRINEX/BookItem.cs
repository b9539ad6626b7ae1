/*
 * List entry that shows a sprite by name at native size, hides its text, and on click passes its
 * name to the stored callback.
 */
using UnityEngine;
using UnityEngine.UI;
namespace RENRINEX
{
    public class BookItem : MonoBehaviour
    {
        public Image m_Img;
        public Text m_Text;
        System.Action<string> OnClickCall;
        string m_BookName;

        public void SetBookData(string bookName, System.Action<string> onClickCall)
        {
            OnClickCall = onClickCall;
            m_BookName = bookName;
            m_Img.SetSprite(m_BookName);
            m_Img.SetNativeSize();
            m_Text.SetActive(false);
            m_Img.SetColor(255, 255, 255, 255);
        }
        public void SetPhotoData(string bookName)
        {
            // Clearing the callback makes OnClick do nothing for photo entries, even if the same
            // item was earlier set up as a book.
            OnClickCall = null;
            m_BookName = bookName;
            m_Img.SetSprite(m_BookName);
            m_Img.SetNativeSize();
            m_Text.SetActive(false);
            m_Img.SetColor(255, 255, 255, 255);
        }
        public void OnClick()
        {
            OnClickCall?.Invoke(m_BookName);
        }
    }


}

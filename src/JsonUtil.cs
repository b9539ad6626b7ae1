/*
 * Wraps two JSON serializers behind the same guard pattern: Newtonsoft for FromJson and ToJson,
 * and Unity's JsonUtility for the _Unity pair. Null or empty input never throws; it logs a warning
 * and returns default(T) or an empty string. Serializer errors are rethrown as a plain Exception
 * that keeps only the inner message, not the inner type or stack.
 */
using UnityEngine;
using Newtonsoft.Json;

public class JsonUtil
{
    /// <summary>
    /// json字符串序列化为对象
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="json"></param>
    /// <returns></returns>
    public static T FromJson<T>(string json)
    {
        // This default is what callers get for empty input, for example null for a class and 0 for
        // int.
        T _result = default(T);
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                _result = JsonConvert.DeserializeObject<T>(json);
            }
            catch (System.Exception exce)
            {
                throw new System.Exception("-----json字符串序列化为对象 异常-----" + exce.Message);
            }
        }
        else
        {
            Log.w("--------JsonUtil.FormJson json string is NULL--------");
        }
        return _result;
    }

    /// <summary>
    /// 对象转成json字符串
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="prettyPrint"></param>
    /// <returns></returns>
    public static string ToJson(object obj, bool prettyPrint = false)
    {
        // A null object therefore yields an empty string, not the JSON text null.
        string _result = string.Empty;
        if (obj != null)
        {
            // Indented adds line breaks and indentation, while None writes everything on one line.
            Formatting _prettyPrint = prettyPrint ? Formatting.Indented : Formatting.None;
            try
            {
                _result = JsonConvert.SerializeObject(obj, _prettyPrint);
            }
            catch (System.Exception exce)
            {
                throw new System.Exception("-----对象转成json字符串 异常-----" + exce.Message);
            }
        }
        else
        {
            Log.w("--------JsonUtil.ToJson object is NULL--------");
        }
        return _result;
    }

    /// <summary>
    /// json字符串序列化为对象 (注意大小写有影响)
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="json"></param>
    /// <returns>对象</returns>
    public static T FromJson_Unity<T>(string json)
    {
        T _result = default(T);
        if (!string.IsNullOrEmpty(json))
        {
            try
            {
                // JsonUtility fills only public or [SerializeField] fields of a serializable type
                // and ignores properties and dictionaries. Unlike Newtonsoft's default, it does
                // not match field names case-insensitively.
                _result = JsonUtility.FromJson<T>(json);
            }
            catch (System.Exception exce)
            {
                throw new System.Exception("-----json字符串序列化为对象 异常-----" + exce.Message);
            }
        }
        else
        {
            Log.w("--------JsonUtil.FromJson_Unity json string is NULL--------");
        }
        return _result;
    }

    /// <summary>
    /// 对象转成JSON (注意大小写有影响)
    /// </summary>
    /// <param name="obj">对象</param>
    /// <returns>json字符串</returns>
    public static string ToJson_Unity(object obj, bool prettyPrint = false)
    {
        string _result = string.Empty;
        if (obj != null)
        {
            try
            {
                // The same field rules apply when writing, so properties and dictionaries are left
                // out of the output.
                _result = JsonUtility.ToJson(obj, prettyPrint);
            }
            catch (System.Exception exce)
            {
                throw new System.Exception("-----对象转成json字符串 异常-----" + exce.Message);
            }
        }
        else
        {
            Log.w("--------JsonUtil.ToJson_Unity object is NULL--------");
        }
        return _result;
    }
}

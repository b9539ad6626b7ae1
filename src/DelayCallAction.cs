/*
 * Runs work later on one persistent object that is created the first time this type is used and
 * kept across scene loads. Named routines are kept in a dictionary, so starting a routine under a
 * name that is already in use stops the old one first. Delayed calls run without a name and cannot
 * be cancelled through this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DelayCallAction : MonoBehaviour
{
    /// <summary>
    /// Set by the static constructor, and stays null if creating the object throws.
    /// </summary>
    public static DelayCallAction Instance { get; private set; }

    private Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    static DelayCallAction()
    {
        try
        {
            var go = new GameObject("DelayCallAction");
            Instance = go.AddComponent<DelayCallAction>();
            DontDestroyOnLoad(go);
        }
        catch (UnityException)
        {
            Debug.LogWarning("It looks like you have the DelayCallAction on a GameObject in your scene. Please remove the script from your scene.");
        }
    }

    /// <summary>
    /// Calling this does nothing except force the static constructor to run.
    /// </summary>
    public static void Create()
    {
    }

    public void AddCoroutine(string name, IEnumerator action)
    {
        // Stopping any routine under the same name first keeps each name unique, so the Add below
        // never throws for a duplicate key.
        RemoveCoroutine(name);

        var coroutine = this.StartCoroutine(action);
        m_Coroutines.Add(name, coroutine);
    }

    public void RemoveCoroutine(string name)
    {
        if (m_Coroutines.TryGetValue(name, out var coroutine))
        {
            this.StopCoroutine(coroutine);
            m_Coroutines.Remove(name);
        }
    }

    public void DelayStart(int Frame, System.Action Action)
    {
        StartCoroutine(Delay(Frame, Action));
    }
    public void DelayStart(float Time, System.Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    private IEnumerator Delay(int Frame, System.Action Action)
    {
        // With Frame 0 the action runs at once, inside StartCoroutine. With Frame 3 it runs after
        // three frames have been skipped.
        for (int i = 0; i < Frame; i++)
        {
            yield return null;
        }
        Action.Invoke();
    }

    private IEnumerator Delay(float Time, System.Action Action)
    {
        yield return new WaitForSeconds(Time);
        Action.Invoke();
    }

    public void DelayAction(float Time, System.Action Action)
    {
        DelayStart(Time, Action);
    }
}

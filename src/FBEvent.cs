/*
 * A ScriptableObject asset passes a string to every enabled FBEventListener registered with it.
 * Each listener adds itself in OnEnable and removes itself in OnDisable, and it forwards the
 * string to the UnityEvent set up in its inspector.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[CreateAssetMenu(fileName = "New FileBrowser Event", menuName = "VELLAREX FileBrowser/FileBrowser Event", order = 52)]
public class FBEvent : ScriptableObject
{
    private List<FBEventListener> listeners = new List<FBEventListener>();
    
    public void Raise(string value)
    {
        // The loop runs backwards, so a listener that unregisters itself during its response does
        // not cause the next listener to be skipped.
        for (int i = listeners.Count - 1; i >= 0 ; i--)
        {
            listeners[i].OnEventRaised(value);
        }
        
    }
    public void RegisterListener(FBEventListener listener)
    {
        listeners.Add(listener);
    }
    public void UnregisterListener(FBEventListener listener)
    {
        listeners.Remove(listener);
    }
}
public class FBEventListener : MonoBehaviour
{

    public FBEvent fileBrowserEvent;
    public ResponseEvent response;

    private void OnEnable()
    {
        fileBrowserEvent.RegisterListener(this);
    }

    private void OnDisable()
    {
        fileBrowserEvent.UnregisterListener(this);
    }
    public void OnEventRaised(string value)
    {
        response.Invoke(value);
    }
}

[System.Serializable]
public class ResponseEvent : UnityEvent<string> { }

/*
 * Trigger volume that runs registered callbacks when non-trigger colliders enter or exit, and
 * reports whether it is Crowded. Crowdedness is a score clamped to 0..6: each qualifying entry and
 * each OnTriggerStay call adds 2, and each physics step subtracts 1. Callbacks run in subscription
 * order.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubscribableTrigger : MonoBehaviour {
    private static float MAXCROWDEDNESS = 6f;
    private static float MINCROWDEDNESS = 0f;
    
    public delegate void TriggerCallback(Collider c);
    
    private List<TriggerCallback> entrySubscribers;
    private List<TriggerCallback> exitSubscribers;
    
    private int activeCollisions;
    private float crowdedness;
    
    void Awake()
    {
        crowdedness = 0f;
        entrySubscribers = new List<TriggerCallback>();
        exitSubscribers = new List<TriggerCallback>();
    }
    
    public void SubscribeToEntry(TriggerCallback callback){
        entrySubscribers.Add(callback);
    }
    
    public void UnsubscribeFromEntry(TriggerCallback callback){
        entrySubscribers.Remove(callback);
    }
    
    public void SubscribeToExit(TriggerCallback callback){
        exitSubscribers.Add(callback);
    }
    
    public void UnsubscribeFromExit(TriggerCallback callback){
        exitSubscribers.Remove(callback);
    }
    
    /// <summary>
    /// One collider staying adds 2 and loses 1 per step, so the score climbs to 6. Once it leaves,
    /// the score falls 1 per step, and Crowded turns false six steps later. OnTriggerStay counts
    /// trigger colliders too.
    /// </summary>
    public bool Crowded{get {return crowdedness > MINCROWDEDNESS;}}
    
    void OnTriggerStay(Collider c){
        crowdedness += 2;
        if(crowdedness > MAXCROWDEDNESS)
        {
            crowdedness = MAXCROWDEDNESS;
        }
    }
    
    void FixedUpdate(){
        crowdedness -=1;
        if(crowdedness < MINCROWDEDNESS)
        {
            crowdedness = MINCROWDEDNESS;
        }
    }
    
    void OnTriggerEnter(Collider c){
        if(!c.isTrigger){
            crowdedness += 2;
            if(crowdedness > MAXCROWDEDNESS)
            {
                crowdedness = MAXCROWDEDNESS;
            }
            // Subscribing or unsubscribing from inside a callback changes the list during this
            // foreach, and the enumerator then throws InvalidOperationException.
            foreach(TriggerCallback callback in entrySubscribers){
                callback(c);
            }
        }
    }
    void OnTriggerExit(Collider c){
        if(!c.isTrigger){
            foreach(TriggerCallback callback in exitSubscribers){
                callback(c);
            }
        }
    }
}

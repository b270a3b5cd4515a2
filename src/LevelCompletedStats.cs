/*
 * Carries the finished level's time and medal number (0 for none, 1 for bronze up to 3 for gold,
 * as set by Goal) across scene loads.
 */
using UnityEngine;

public class LevelCompletedStats : MonoBehaviour
{
    public int medal;
    public float time;

    public int Medal
    {
        get { return medal; }
        set { medal = value; }
    }

    public float Time
    {
        get { return time; }
        set { time = value; }
    }
    
	void Start () 
    {
        DontDestroyOnLoad(this);
	}
	
	void Update () {
	
	}
}

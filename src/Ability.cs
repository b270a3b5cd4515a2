/*
 * Base component for a blendimal's abilities. On Start it takes the BlendimalStateMachine from its
 * parent transform, or is given one through SetBlendimal. Subclasses override ActivateOnce,
 * AbilityType and the hold flag to drive that state machine.
 */
using UnityEngine;

public class Ability : MonoBehaviour {
    /// <summary>
    /// Static fields are not virtual, so each subclass declares its own field and overrides
    /// AbilityType to return it; the base ActivateOnce logs this base value.
    /// </summary>
    public static string abilityType = "BaseAbility";
    protected BlendimalStateMachine blendimal;
    protected bool hold = false;
    public virtual bool SetHold
    {
        get { return hold; }
        set { hold = value; }
    }
    void Start()
    {
        if(transform.parent)
        {
            blendimal = transform.parent.GetComponent<BlendimalStateMachine>();    
        }
    }

    public void SetBlendimal(BlendimalStateMachine blendController)
    {
        blendimal = blendController;
    }

    public virtual void ActivateOnce()
    {
        Debug.Log(abilityType);
    }

    public virtual void Enable()
    {
        enabled = true;
    }

    public virtual string AbilityType()
    {
        return abilityType;
    }

    public virtual void OnMouseOver()
    {
        
    }
}

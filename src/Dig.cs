/*
 * Dig ability: activation only takes effect in a diggable zone, where it sets hold and requests
 * the Dig state. Setting SetHold also calls setMoveY on the blendimal's BlendimalStateDig.
 */
using UnityEngine;

public class Dig : Ability
{
    public static string abilityType = "Dig";
    
    
    public override bool SetHold
    {
        set { 
            hold = value;
            blendimal.GetComponent<BlendimalStateDig>().setMoveY();
        }
        get { return hold; }
    }
    public override void ActivateOnce()
    {
        if (blendimal.sharedProperties.InDigableZone)
        {
            hold = true;
            blendimal.NextState = BlendimalStateMachine.PossibleStates.Dig;
        }
    }
    
    public override string AbilityType()
    {
        return abilityType;
    }
}

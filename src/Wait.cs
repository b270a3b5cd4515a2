/*
 * Wait ability: activation sets the hold flag and requests the Wait state from the blendimal's
 * state machine, and mouse-over does nothing.
 */
using UnityEngine;


public class Wait : Ability
{
    public static string abilityType = "Wait";

    public override void ActivateOnce()
    {
        hold = true;
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Wait;
    }
    
    public override string AbilityType()
    {
        return abilityType;
    }


    public override void OnMouseOver()
    {
        
    }
}

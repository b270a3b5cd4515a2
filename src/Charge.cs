/*
 * Charge ability: activating it asks the blendimal's state machine to switch to the Charge state
 * next.
 */
using UnityEngine;

public class Charge : Ability
{
    public static string abilityType = "Charge";
    
    public override void ActivateOnce()
    {
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Charge;
    }
    
    public override string AbilityType()
    {
        return abilityType;
    }
}

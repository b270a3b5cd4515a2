/*
 * Jump ability: activation asks the blendimal's state machine to switch to the Jump state next.
 */
using UnityEngine;

public class Jump : Ability
{
    public static string abilityType = "Jump";

    public override void ActivateOnce()
    {
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Jump;
    }

    public override string AbilityType()
    {
        return abilityType;
    }
}

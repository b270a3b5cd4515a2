/*
 * Fly ability: activation sets the hold flag and requests the Fly state from the blendimal's state
 * machine.
 */
using UnityEngine;

public class Fly : Ability
{
    public static string abilityType = "Fly";

    public override void ActivateOnce()
    {
        hold = true;
        blendimal.NextState = BlendimalStateMachine.PossibleStates.Fly;
    }

    public override string AbilityType()
    {
        return abilityType;
    }
}

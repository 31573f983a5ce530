/*
 * Button that switches the game to State. It does so only when ConditionalPreviousState is zero or
 * equals the current state exactly, because the check is a plain == and not a flag test.
 */
using UnityEngine;

public class GotoState : UIButton 
{
	public GameState State;
	[EnumFlags] public GameState ConditionalPreviousState;
    protected override void onClick()
    {
        if((int)ConditionalPreviousState == 0 || Service<Game>.Instance.State == this.ConditionalPreviousState)
        {
            Service<Game>.Instance.State = this.State;
        }
    }
}

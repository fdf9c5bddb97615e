/*
 * When the animator state this is attached to exits, toggles GameManager's revive effect.
 */
using UnityEngine;

public class AfterAnim_turnOff : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        GameManager.instance.turnOnOff_reviveEffect();
    }
}

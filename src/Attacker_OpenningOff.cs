/*
 * On leaving its animator state, disables the current Attacker's Animator if it is active;
 * Attacker.instance must already be set.
 */
using UnityEngine;

public class Attacker_OpenningOff : StateMachineBehaviour
{
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Attacker.instance.anim.isActiveAndEnabled)
            Attacker.instance.anim.enabled = false;
    }
}

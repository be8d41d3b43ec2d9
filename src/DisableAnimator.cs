/*
 * An animator state behaviour that switches the whole Animator off as soon as its state is
 * entered.
 */
using UnityEngine;

public class DisableAnimator : StateMachineBehaviour
{
	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		animator.enabled = false;
	}
}

/*
 * Each time the attached animator state is entered, sets IdleIndex to a random value from 0 to 3,
 * because integer Range excludes its upper bound.
 */
using System;
using UnityEngine;

public class RandomAnimation : StateMachineBehaviour {
    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        animator.SetInteger("IdleIndex", UnityEngine.Random.Range(0, 4));
    }
}

/*
 * Forwards Unity's animator state callbacks to three public delegates, so other code can react to
 * entering, updating and leaving an animator state without subclassing.
 */
using UnityEngine;

public class StateAnimator : StateMachineBehaviour
{
    public delegate void StateHandler(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
    public StateHandler StateEnterEvent;
    public StateHandler StateUpdateEvent;
    public StateHandler StateExitEvent;

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Each callback checks for null first, so a state with no subscriber does nothing.
        if(StateEnterEvent != null)
        {
            StateEnterEvent(animator, stateInfo, layerIndex);
        }
    }

    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (StateUpdateEvent != null)
        {
            StateUpdateEvent(animator, stateInfo, layerIndex);
        }
    }

    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (StateExitEvent != null)
        {
            StateExitEvent(animator, stateInfo, layerIndex);
        }
    }
}

/*
 * Routes SetBool and SetTrigger to an Animator found in the children or, when there is none, to
 * the CharacterAction of that name, played on the legacy Animation component. On that legacy path
 * ApplyAction picks the action, PlayAnimation cross-fades or queues its clip, and Update moves
 * currentAction back to the default clip's action once the current clip stops playing.
 */
using UnityEngine;
using System;


[Serializable]
public class CharacterAction
{
    public string name;
    public string animationName;
    public float speed = 1f;
    public bool interrupt;
    public bool mustEnd;
    public float blendTime;
    public AnimationEvent[] events;

    [Serializable]
    public class AnimationEvent
    {
        public GameObject go;
        public string functionName;
        public float delay;
    }

    /// <summary>
    /// Sends each event's function name to its GameObject and that object's children right away, in
    /// array order.
    /// </summary>
    public void Act()
    {
        foreach (AnimationEvent animationEvent in events)
        {
            animationEvent.go.BroadcastMessage(animationEvent.functionName);
        }
    }
}

public class AnimationsHelper : MonoBehaviour
{

    public Animator animator;
    public Animation animation;
    public GameObject target;

    public CharacterAction[] actions;

    public CharacterAction currentAction;

    void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        animation = GetComponentInChildren<Animation>();

        if (animator != null)
        {
            target = animator.gameObject;
        }
        else if (animation != null)
        {
            target = animation.gameObject;
        }
    }

    void Update()
    {
        // Runs only on the legacy path; the match uses animation.clip, the component's default
        // clip, so once the current action's clip stops the default action becomes current again.
        if (animator == null && !animation.IsPlaying(currentAction.animationName))
        {
            foreach (CharacterAction action in actions)
            {
                if (action.animationName == animation.clip.name)
                {
                    currentAction = action;
                    break;
                }
            }
        }
    }

    public void SetBool(string _name, bool value)
    {
        if (animator != null)
        {
            animator.SetBool(_name, value);
        }
        else
        {
            // Without an Animator the bool value is dropped and the name alone selects the action.
            ApplyAction(_name);
        }
    }

    public void SetTrigger(string _name)
    {
        if (animator != null)
        {
            animator.SetTrigger(_name);
        }
        else
        {
            ApplyAction(_name);
        }
    }

    void ApplyAction(string name)
    {
        for (int i = 0; i < actions.Length; i++)
        {
            if (actions[i].name == name)
            {
                // currentAction changes only when the clip started at once, not when it was
                // queued, but the action's events fire in both cases.
                if (PlayAnimation(actions[i]))
                {
                    currentAction = actions[i];
                }
                actions[i].Act();
                break;
            }
        }
    }

    bool PlayAnimation(CharacterAction action)
    {
        foreach (CharacterAction.AnimationEvent animationEvent in action.events)
        {
            if (animationEvent.go == null)
            {
                animationEvent.go = animation.gameObject;
            }
        }

        if (action.interrupt && !currentAction.mustEnd)
        {
            animation[action.animationName].speed = action.speed;
            animation.CrossFade(action.animationName, action.blendTime);
        }
        else
        {
            animation.CrossFadeQueued(action.animationName, action.blendTime);

            return false;
        }

        return true;
    }
}

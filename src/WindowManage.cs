/*
 * Keeps a stack of back-navigation callbacks and plays closing animations. Screens push the action
 * that undoes them with addPreviousLayer, and onReturnToThePreviousLayer runs the most recent one.
 * playFinishAnimation plays a clip in reverse and runs a callback after the clip stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class WindowManage : BaseManage<WindowManage> {


    Stack<Action> previousLayerStack;

    public void addPreviousLayer(Action actionCallBack)
    {
        if(previousLayerStack == null)
        {
            previousLayerStack = new Stack<Action>();
        }

        previousLayerStack.Push(actionCallBack);
    }

    public void onReturnToThePreviousLayer()
    {
        if(previousLayerStack != null && previousLayerStack.Count > 0)
        {
            Action action = previousLayerStack.Pop();
            action.Invoke();
        }
    }

    public void playFinishAnimation(Animation anim, string animationStr, Action actionCallBack , float speed = -1)
    {
        anim.Stop();
        // Starting at the end with the default speed of -1 plays the clip backwards.
        anim[animationStr].normalizedTime = 1.0f;
        anim[animationStr].speed = speed;
        anim.Play(animationStr);

        StartCoroutine(waitingEndCallBack(anim,animationStr,actionCallBack));
    }

    IEnumerator waitingEndCallBack(Animation anim , string animationStr , Action actionCallBack)
    {
        while (anim.isPlaying)
        {
            yield return null;
        }

        // Resets the clip to its start and normal speed so the next forward play starts cleanly.
        anim[animationStr].normalizedTime = 0;
        anim[animationStr].speed = 1;

        if(actionCallBack != null)
        {
            actionCallBack.Invoke();
        }
    }


}

/*
 * Every 7 seconds, plays animation2 on track 1, alternating between a single play and a looping
 * play, from the moment the component is enabled.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpineAnimationIntervalController : MonoBehaviour
{
    //标记动画是否是开启状态
    private bool isOpen = true;
    public SkeletonGraphic spine;

    private void OnEnable()
    {
        // Deactivating the GameObject stops this coroutine, but isOpen keeps its value, so the
        // next enable carries on the alternation.
        StartCoroutine(ChangeAnimation());
    }

    private IEnumerator ChangeAnimation()
    {
        while (true)
        {
            //Spine动画间隔
            float interval = 7;
            //切换状态之前和之后播放对应的动画段
            if (isOpen)
            {
                isOpen = false;
                // On the first pass animation2 plays once; on the next pass it loops, and so on in
                // turn.
                spine.AnimationState.SetAnimation(1, "animation2", false);
            }
            else
            {
                isOpen = true;
                spine.AnimationState.SetAnimation(1, "animation2", true);
            }
            //间隔时间
            yield return new WaitForSeconds(interval);
        }
    }
}

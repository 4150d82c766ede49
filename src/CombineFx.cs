/*
 * Plays a reward effect: a random caption fades in, holds, and fades out, while three Spine
 * animations show from 0.3 s to 3.5 s.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;

public class CombineFx : MonoBehaviour
{
    public Spine.Unity.SkeletonGraphic spine_gold;
    public Spine.Unity.SkeletonGraphic spine_light;
    public Spine.Unity.SkeletonGraphic spine_yanhua;
    public Image img_desc;
    public List<Sprite> sps;

    public void OnPlayer()
    {
        // Integer Range excludes the top bound, so any sprite can be picked; an empty list throws
        // on the index.
        img_desc.sprite = sps[UnityEngine.Random.Range(0, sps.Count)];
        img_desc.DOFade(1, 0.7f).OnComplete(() =>
        {
            // Fading from 1 to 1 changes nothing and acts as a 3.7 s hold, so the caption lasts
            // about 5.1 s in all.
            img_desc.DOFade(1, 3.7f).OnComplete(() =>
            {
                img_desc.DOFade(0, 0.7f);
            });
        });
        
        StartCoroutine(WaitTime(0.3f, () =>
        {
            spine_gold.gameObject.SetActive(true);
            spine_gold.Skeleton.SetSlotsToSetupPose();
            spine_gold.AnimationState.SetAnimation(1, "animation", false);
            spine_light.gameObject.SetActive(true);
            spine_yanhua.gameObject.SetActive(true);
            spine_yanhua.AnimationState.SetAnimation(1, "animation", false);
            
        }));
        StartCoroutine(WaitTime(3.5f, () =>
        {
            
            spine_gold.gameObject.SetActive(false);
            spine_light.gameObject.SetActive(false);
            spine_yanhua.gameObject.SetActive(false);
            
        }));
        
    }

    private IEnumerator WaitTime(float time, System.Action act)
    {
        yield return new WaitForSeconds(time);
        act?.Invoke();
    }
}

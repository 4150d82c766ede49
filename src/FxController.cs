/*
 * Plays gold, ribbon and gold-sea Spine effects when OnPlayerFxLayout fires, sequencing each step
 * with GlobalTimer delays. SmallGold and BigGold play a one-shot clip on skeleton_gold with gold
 * audio, then after the given duration hide it and chain into SmallLongGold. CombineFx_Gold chains
 * into BigLongGold after a fixed 4 seconds. Timers from an earlier call are not cancelled, so
 * repeating an effect quickly lets the first call's hide step cut the second one short.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FxController : MonoBehaviour
{
    public SkeletonGraphic skeleton_gold;
    public SkeletonGraphic skeleton_long_gold;
    public SkeletonGraphic skeleton_sea_gold;
    public CombineFx combineFx_gold;
    public List<GameObject> ribbons;

    public void Awake()
    {
        EventManager.OnPlayerFxLayout.AddEventHandler(OnPlayerFx);
    }

    public void OnPlayerFx(FxLayoutType type, float duration)
    {
        // Only SmallGold and BigGold use duration; the other cases run on fixed timings.
        switch (type)
        {
            case FxLayoutType.SmallGold:
                skeleton_gold.gameObject.SetActive(true);
                // Track 1 with loop false plays clip "2" once; the same skeleton plays clip "1"
                // for BigGold.
                skeleton_gold.AnimationState.SetAnimation(1, "2", false);
                EventManager.PlayAudio.BroadCastEvent(AudioPlayType.Gold);
                GlobalTimer.Instance.AddTimer(duration, () =>
                {
                    skeleton_gold.gameObject.SetActive(false);
                    // Chains into the small long-gold effect, passing 0 because that case ignores
                    // duration.
                    OnPlayerFx(FxLayoutType.SmallLongGold, 0);
                });
                break;
            case FxLayoutType.BigGold:
                skeleton_gold.gameObject.SetActive(true);
                skeleton_gold.AnimationState.SetAnimation(1, "1", false);
                EventManager.PlayAudio.BroadCastEvent(AudioPlayType.Gold);
                GlobalTimer.Instance.AddTimer(duration, () =>
                {
                    skeleton_gold.gameObject.SetActive(false);
                    OnPlayerFx(FxLayoutType.SmallLongGold, 0);
                });
                break;
            case FxLayoutType.ColouredRibbon:
                PlayRibbons();
                break;
            case FxLayoutType.SmallLongGold:
                PlayLongGold("animation");
                break;
            case FxLayoutType.BigLongGold:
                PlayLongGold("animation2");
                break;
            case FxLayoutType.GoldSea:
                PlayGoldSea();
                break;
            case FxLayoutType.CombineFx_Gold:
                combineFx_gold.OnPlayer();
                // The 4-second delay is fixed and does not depend on duration; this step also
                // hides skeleton_gold, even though it was not shown by this case.
                GlobalTimer.Instance.AddTimer(4f, () =>
                {
                    skeleton_gold.gameObject.SetActive(false);
                    OnPlayerFx(FxLayoutType.BigLongGold, 0f);
                });
                break;
        }
    }

    /// <summary>
    /// Shows ribbons 0–4 between 0.1 and 0.9 seconds, then hides them in the same order between 1.5
    /// and 2.1 seconds. The list needs at least five entries, or the callbacks throw when they
    /// fire.
    /// </summary>
    private void PlayRibbons()
    {
        GlobalTimer.Instance.AddTimer(0.1f, () => 
        {
            ribbons[0].SetActive(true);
        });
        GlobalTimer.Instance.AddTimer(0.2f, () =>
        {
            ribbons[1].SetActive(true);
        });
        GlobalTimer.Instance.AddTimer(0.5f, () =>
        {
            ribbons[2].SetActive(true);
        });
        GlobalTimer.Instance.AddTimer(0.7f, () =>
        {
            ribbons[3].SetActive(true);
        });
        GlobalTimer.Instance.AddTimer(0.9f, () =>
        {
            ribbons[4].SetActive(true);
        });
        GlobalTimer.Instance.AddTimer(1.5f, () =>
        {
            ribbons[0].SetActive(false);
        });
        GlobalTimer.Instance.AddTimer(1.7f, () =>
        {
            ribbons[1].SetActive(false);
        });
        GlobalTimer.Instance.AddTimer(1.9f, () =>
        {
            ribbons[2].SetActive(false);
        });
        GlobalTimer.Instance.AddTimer(2f, () =>
        {
            ribbons[3].SetActive(false);
        });
        GlobalTimer.Instance.AddTimer(2.1f, () =>
        {
            ribbons[4].SetActive(false);
        });
    }

    private void PlayLongGold(string motion)
    {
        // Zero colour keeps the newly activated skeleton invisible for its first 0.2 seconds, then
        // white restores it. The clip loops until the object is hidden at 2 seconds.
        skeleton_long_gold.color = Vector4.zero;
        skeleton_long_gold.gameObject.SetActive(true);
        GlobalTimer.Instance.AddTimer(0.2f, () =>
        {
            skeleton_long_gold.color = Vector4.one;
        });
        skeleton_long_gold.AnimationState.SetAnimation(1, motion, true);

        GlobalTimer.Instance.AddTimer(2f, () =>
        {
            skeleton_long_gold.gameObject.SetActive(false);
        });
    }

    private void PlayGoldSea()
    {
        skeleton_sea_gold.gameObject.SetActive(true);
        // Resets slot attachments and colours, so a run that ended on clip "3" does not carry its
        // final pose into the next one.
        skeleton_sea_gold.Skeleton.SetSlotsToSetupPose();
        skeleton_sea_gold.AnimationState.SetAnimation(1, "1", true);
        // Clip "1" loops until 1.5 seconds, "2" loops until 2.3 seconds, and "3" plays once until
        // the object is hidden at 3.3 seconds.
        GlobalTimer.Instance.AddTimer(1.5f, () =>
        {
            skeleton_sea_gold.AnimationState.SetAnimation(1, "2", true);
        });
        GlobalTimer.Instance.AddTimer(2.3f, () =>
        {
            skeleton_sea_gold.AnimationState.SetAnimation(1, "3", false);
        });
        GlobalTimer.Instance.AddTimer(3.3f, () =>
        {
            skeleton_sea_gold.gameObject.SetActive(false);
        });
    }
}

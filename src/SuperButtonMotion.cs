/*
 * Maps clicks on a child SuperBtn to Animator triggers "open", "close" and "break" and records the
 * last state set. A press opens the button when SlotMachine.CanTouch allows it, otherwise it plays
 * "break"; the matching release closes it. When the button is in use, a click closes it and clears
 * its use. The guide event plays a press followed by a release.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class SuperButtonMotion : MonoBehaviour
{   
    private SuperBtn _btn;
    private Animator _motion;
    private bool _isCanLift;
    public const string OPEN = "open";
    public const string CLOSE = "close";
    public const string BREAK = "break";
    public SlotButtonState btnState;

    private void Awake()
    {
        EventManager.OnSlotForGuide.AddEventHandler(SimulateTouchForGuide);
    }

    void Start()
    {
        // _motion and _btn are assigned here, so every other method relies on Start having run.
        _motion = GetComponent<Animator>();
        _btn = GetComponentInChildren<SuperBtn>();
        _btn.onClick.AddListener(() =>
        {
            //如果开启,就赋值图片
            if (_btn.IsUsed)
            {
                SetSlotButtonState(SlotButtonState.PutUp);
                _btn.IsUsed = false;
                _btn.StayTime = 0f;
                SetDesc(0);
            }
            else
            {
                // Inside this branch IsUsed is already false, so the outcome depends on CanTouch:
                // false plays "break", true opens the button and allows the release to close it.
                if (!SlotMachine.CanTouch && !_btn.IsUsed)
                {
                    _motion.SetTrigger(BREAK);
                }
                else
                {
                    SetSlotButtonState(SlotButtonState.Press);
                    _isCanLift = true;
                }
            }
        });

        _btn.onClickUp.AddListener(End);
    }
    
    public void SimulateTouchForGuide()
    {
        SetSlotButtonState(SlotButtonState.Press);

        // Opens at once, then closes 0.35 s later through GlobalTimer.
        GlobalTimer.Instance.AddTimer(0.35f, () => { SetSlotButtonState(SlotButtonState.PutUp); }, false);
    }

    public void End()
    {
        // Returns only when all three are false, as after a "break" click; then the release leaves
        // the button as it is.
        if (!_isCanLift && !SlotMachine.CanTouch && !_btn.IsUsed) return;

        if (!_btn.IsUsed)
        {
            SetSlotButtonState(SlotButtonState.PutUp);
        }
        _isCanLift = false;
    }

    public void ForceEnd()
    {
        SetDesc(0);
        SetSlotButtonState(SlotButtonState.PutUp);
    }

    public void SetDesc(int i)
    {  
        // Shows imgs[0] for 0 and imgs[1] for 1; any other value hides both. The button needs at
        // least two images.
        _btn.imgs[0].enabled = i == 0;
        _btn.imgs[1].enabled = i == 1;
    }

    public void SetSlotButtonState(SlotButtonState state)
    {
        switch (state)
        {
            case SlotButtonState.Press:
                  _motion.SetTrigger(OPEN);
                break;
            case SlotButtonState.PutUp:
                _motion.SetTrigger(CLOSE);
                break;
        }
        // Stored even for states the switch ignores, which fire no trigger.
        btnState = state;
    }
}

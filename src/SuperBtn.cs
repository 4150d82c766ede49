using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The slot start button: a press invokes onClick at once, holding it HOLD_TIME seconds invokes
/// OnUsedAction once, and the release invokes onClickUp.
/// </summary>
public class SuperBtn : Button
{
    public const float HOLD_TIME = 1f;

    // Normal and auto-spin images
    public Image[] imgs;
    public UnityEvent onClickUp = new UnityEvent();
    public event Action OnUsedAction;
    // Auto-spin latched by a long press
    public bool IsUsed { get; set; }
    // How long the current press has been held
    public float StayTime { get; set; }
    private bool _isHoldUsed;

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (!IsActive() || !IsInteractable())
            return;
        base.OnPointerDown(eventData);
        StayTime = 0f;
        _isHoldUsed = false;
        onClick.Invoke();
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        bool wasPressed = IsPressed();
        base.OnPointerUp(eventData);
        if (wasPressed)
            onClickUp.Invoke();
    }

    /// <summary>
    /// The press has already clicked, so the pointer click does nothing more.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
    }

    private void Update()
    {
        if (!IsPressed())
            return;
        StayTime += Time.deltaTime;
        if (!_isHoldUsed && StayTime >= HOLD_TIME)
        {
            _isHoldUsed = true;
            OnUsedAction?.Invoke();
        }
    }
}

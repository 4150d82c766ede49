/*
 * One answer option in a quiz panel. SetQuestion fills it from a QuestionItem and an option index.
 * A confirm click checks that option, broadcasts the result through EventManager.OnSelectAsk and
 * shows a right or wrong mark.
 */
using UnityEngine;
using UnityEngine.UI;

public class AskItem:MonoBehaviour
{
    public Text tx_ask;
    public Button btn_confirm;
    public Image img_right;
    public Image img_error;


    int _anwserIndex = 0;
    private QuestionItem _qa;
    public bool isDisplayResult = false;


    private void Start()
    {
        btn_confirm.onClick.AddListener(OnConfirmClick);
    }

    public void ResetState()
    {
        isDisplayResult = false;

        this.gameObject.SetActive(true);

        img_right.gameObject.SetActive(false);
        img_error.gameObject.SetActive(false);
    }



    public void SetQuestion(QuestionItem qa, int index)
    {
        ResetState();
        this._qa = qa;
        tx_ask.text = qa.Answers[index];

        this._anwserIndex = index;
        btn_confirm.interactable = true;
    }
    public void OnConfirmClick()
    {
        // When the panel refuses confirmation, OnStarFill is raised instead and no answer is
        // checked.
        if (UIAskPanel.CanClickConfirm() == false)
        {
            EventManager.OnStarFill.BroadCastEvent();
            return;
        }
        var result = CheckAnwserResult();
        // A wrong answer disables the button, while a right one leaves it clickable.
        btn_confirm.interactable = result;
        EventManager.OnSelectAsk.BroadCastEvent(result);
        SetResult(result);
        

    }

    public bool CheckAnwserResult()
    {
        // qa.Answer is one-based: option index 2 is right only when Answer is 3.
        return _anwserIndex + 1 == _qa.Answer;
    }

    
    void SetResult(bool isRight)
    {
        isDisplayResult = true;
        img_right.gameObject.SetActive(isRight);
        img_error.gameObject.SetActive(!isRight);

    }
}

/*
 * A loading overlay that shows its content, spins a loading graphic while visible, and reveals a
 * close button after eight seconds. Children are fetched by name through UIBase._Get, and the most
 * recent Awake sets the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingPanel : UIBase
{
    readonly string mGOContent = "mGOContent";

    readonly string mGOLoading = "mGOLoading";
    readonly string mBtnClose = "mBtnClose";

    private bool b_doRotate;

    private float timer;

    public static LoadingPanel Instance { get; set; }
    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void ShowUI()
    {
        base._Get<GameObject>(mGOContent).gameObject.SetActive(true);
        base._Get<Button>(mBtnClose).gameObject.SetActive(false);
        b_doRotate = true;
        timer = 0;
    }
    public void HideUI()
    {
        b_doRotate = false;
        base._Get<GameObject>(mGOContent).gameObject.SetActive(false);
    }

    private void Update()
    {
        if (b_doRotate)
        {
            // Turns by one degree per frame, so the spin speed follows the frame rate.
            base._Get<GameObject>(mGOLoading).transform.Rotate(new Vector3(0, 0, -1));

            timer += Time.deltaTime;

            if(timer >= 8f)
            {
                base._Get<Button>(mBtnClose).gameObject.SetActive(true);
            }
        }
    }

    void Close()
    {
        HideUI();
    }
}

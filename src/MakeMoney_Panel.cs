/*
 * Shows a banner ad whenever this panel becomes active and disposes of it when the panel is hidden
 * by its close button or any other deactivation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class MakeMoney_Panel : MonoBehaviour
{
    public Button onClick_Close;
    private void OnEnable()
    {
        StartCoroutine(Example.Instance.ShowExpressBannerAd());
    }
    // Start is called before the first frame update
    void Start()
    {
        onClick_Close.onClick.AddListener(Close);
    }

    private void Close()
    {
        gameObject.SetActive(false);
    }

    private void OnDisable()
    {
        Example.Instance.DisposeBannerAd();
    }
}

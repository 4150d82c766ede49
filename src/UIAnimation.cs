/*
 * Every interval seconds, puts a random sprite from imgs on the attached Image at its native size,
 * until the coroutine stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class UIAnimation : MonoBehaviour {
    public Sprite[] imgs;
    public float interval = 0.2f;
    private Image _img;
    void Start () {
        _img = GetComponent<Image>();
        StartCoroutine(ChangeIcon());
    }
    private IEnumerator ChangeIcon()
    {
        while (true)
        {
            yield return new WaitForSeconds(interval);
            // Integer Range excludes its upper bound, so the index runs from 0 to Length-1.
            int indnex = UnityEngine.Random.Range(0, imgs.Length);
            _img.sprite = imgs[indnex];
            _img.SetNativeSize();
        }
    }
}

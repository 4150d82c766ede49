/*
 * Holds the UI references for one list entry and lets callers show or hide it, swap its image and
 * set its description.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;


public class ItemInfo : MonoBehaviour
{
    public Image img_content;
    public List<Sprite> sprites;
    public Text tx_desc ;//副 副说明文字
    public Button btn_click;

    public void SetVisiable(bool isEnable)
    {
        this.gameObject.SetActive(isEnable);
    }

    public void SetSprite(Sprite sprite)
    {
        img_content.sprite = sprite;
        // Resizes the Image to the new sprite's pixel size, so each sprite shows unscaled.
        img_content.SetNativeSize();
    }
    //更新文字
    public void SetDesc(string str)
    {
        tx_desc.text = str;
    }
}

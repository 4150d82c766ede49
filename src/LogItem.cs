/*
 * Holds the head image, name and log text for one log entry.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogItem : MonoBehaviour
{
    public Image img_head;
    public Text tx_name;
    public Text tx_log;
}

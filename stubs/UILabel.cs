// Stand-in for NGUI's UILabel: only the text that the scripts set; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text;
}

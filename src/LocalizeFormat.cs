/*
 * A component holding a single public text string and no behaviour.
 */
using UnityEngine;

public class LocalizeFormat : MonoBehaviour
{
    public string text;
}

using UnityEngine;

/// <summary>
/// Keeps the text key of the label on its object.
/// </summary>
public class TextHandler : MonoBehaviour
{
    public string TextIndex;

    public void SetOneTextIndex(string key)
    {
        TextIndex = key;
    }
}

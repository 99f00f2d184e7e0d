/*
 * Every 8 seconds shows a random entry from textString; the coroutine repeats by yielding a new
 * WordChanger.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public sealed class TipsText : MonoBehaviour {
    private Text thisText;
    public string[] textString;

    // Use this for initialization
    void Start() {
        thisText = GetComponent<Text>();
        StartCoroutine(WordChanger());
    }

    IEnumerator WordChanger()
    {
        yield return new WaitForSeconds(8);
        // Only the last pass is visible; it has x = Length, so it picks an index from 0 to Length
        // - 1.
        for (int x = 0; x <= textString.Length; x++)
        {
            //randomizing
            int randomText = Random.Range(0, x);
            thisText.text = textString[randomText];
        }
        yield return WordChanger();
    }

}

/*
 * Types a string into the attached Text one character at a time, one per sceondPerChar seconds of
 * unscaled time, then calls an optional callback. StartEffect begins a run and each Update
 * advances it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextUpdateAnimation : MonoBehaviour
{
    public float sceondPerChar = 0.1f;

    private string words = null;
    private bool isActive = false;
    private float timer = 0;
    private Text myText;
    private int currentPos = 0;
    private System.Action didDissmissAction = null;

    private void OnEnable()
    {
        // Re-enabling clears the text and stops any run in progress, so an interrupted run's
        // callback never fires.
        isActive = false;
        myText = GetComponent<Text>();
        myText.text = string.Empty;
    }

    private void Start()
    {
        timer = 0;
    }

    private void Update()
    {
        OnStartWriter();
    }

    public void StartEffect(string textToDisplay, System.Action dismissCallback = null)
    {
        words = textToDisplay;
        currentPos = 0;
        timer = 0;
        didDissmissAction = dismissCallback;
        isActive = true;
    }

    private void OnStartWriter()
    {
        if (isActive)
        {
            timer += Time.unscaledDeltaTime;
            if (timer >= sceondPerChar)
            {
                timer = 0;
                currentPos++;
                // Example with "Hi" at 0.1 s: "H" appears after 0.1 s and "Hi" after 0.2 s, then
                // OnFinish runs. An empty string shows nothing and finishes on the first tick.
                myText.text = words.Substring(0, Mathf.Min(currentPos, words.Length));

                if (currentPos >= words.Length)
                {
                    OnFinish();
                }
            }
        }
    }

    private void OnFinish()
    {
        isActive = false;
        timer = 0;
        currentPos = 0;
        myText.text = words;

        if (didDissmissAction != null)
        {
            didDissmissAction();
        }
    }
}

/*
 * Shows a floating value. setValue restarts the position and alpha tweens at once, and
 * setValueDelay writes the text 0.1 seconds later. func_end blanks the label and deactivates the
 * object.
 */
using UnityEngine;
using System.Collections;

public class valueView : MonoBehaviour {

    public UILabel valueLabel;
    public TweenPosition TP;
    public TweenAlpha TA;

    public void setValue(string value)
    {
        this.StartCoroutine(setValueDelay(value));

        TP.ResetToBeginning();
        TA.ResetToBeginning();

        TP.enabled = true;
        TA.enabled = true;
    }

    public void func_end()
    {
        valueLabel.text = string.Empty;
        this.gameObject.SetActive(false);
    }

    private IEnumerator setValueDelay(string value)
    {
        yield return new WaitForSeconds(0.1f);

        valueLabel.text = value;
    }
}

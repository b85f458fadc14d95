/*
 * When clicked, the input's label switches to a new line limit and shrinks to 0.55 scale; its text
 * is cut to 200 characters each frame.
 */
using UnityEngine;

public class UICustomInput : UIInput 
{
    public int newMaxLineCount;

    void OnClick()
    {
        label.maxLineCount = newMaxLineCount;
        label.transform.localScale = new Vector3(0.55f, 0.55f, 1.0f);
    }

	void LateUpdate()
	{
		string text = label.text;

        if (text.Length > 200)
		{
            text = text.Substring(0, 200);
			label.text = text;
		}
	}
}

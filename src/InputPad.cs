/*
 * Keeps an answer record that Init replaces with a new, empty one.
 */
using UnityEngine.UI;
using UnityEngine;

public class InputPad : MonoBehaviour
{
	protected AnswerInfo inputAnswer;

	public void Init()
	{
		inputAnswer = new AnswerInfo(false);
	}

	public void SetData()
	{
	}
}

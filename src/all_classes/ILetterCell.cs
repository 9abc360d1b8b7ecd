using UnityEngine.Events;

interface ILetterCell
{
	int LetterIndex { get; set; }

	void RegisterListener(UnityAction action);
	void UnregisterListener(UnityAction action);

	void SetClickable(bool clickable);

	void SetLetterColor(string htmlColor);

	void SetLetter(LetterInfo info);

	void Dispose();
}

/*
 * Characters react to an element callback by playing an animation. Both implementations fall back
 * to their own Animator when none is assigned.
 */
using UnityEngine;

public interface ICharacter
{
    void PlayAni();

    void CharacterCallBack();
}

public class ChildCharacter : MonoBehaviour, ICharacter
{
    [SerializeField] private Animator ani;
    [SerializeField] private string aniName;


    private void Awake()
    {
        ani = ani != null ? ani : GetComponent<Animator>();
    }

    public void PlayAni()
    {
        // Plays the fixed state PlayAni.
        ani.Play("PlayAni");
    }

    public void CharacterCallBack()
    {
        PlayAni();
    }
}

public class ClownCharacter : MonoBehaviour, ICharacter
{
    [SerializeField] private Animator ani;
    [SerializeField] private string aniName;


    private void Awake()
    {
        ani = ani != null ? ani : GetComponent<Animator>();
    }

    public void PlayAni()
    {
        // Plays whichever state aniName names, set per instance in the inspector.
        ani.Play(aniName);
    }


    public void CharacterCallBack()
    {
        PlayAni();
    }
}

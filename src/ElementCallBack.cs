/*
 * Runs a scene element's reaction when CallBack is invoked: each ICharacter gathered in Awake
 * plays its response, the element's own Animator is switched off, and the effect chosen by _eLevel
 * follows.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ElementCallBack : MonoBehaviour
{
    private List<ICharacter> characters;
    [SerializeField] private List<MonoBehaviour> ICharacterScr;
    private enum ELevel
    {
        level_1,
        level_2,
        level_3
    }

    [SerializeField] private ELevel _eLevel;

    [SerializeField] Image TV;
    [SerializeField] Sprite TV_1, TV_2;



    private void Awake()
    {
        characters = new List<ICharacter>();
        ICharacterScr = ICharacterScr ?? new List<MonoBehaviour>();
        // Only entries whose GameObject carries an ICharacter component are kept. GetComponent may
        // return a different component on that object than the listed behaviour.
        foreach (var behaviour in ICharacterScr)
        {
            if (behaviour.GetComponent<ICharacter>() != null)
            {
                characters.Add(behaviour.GetComponent<ICharacter>());
            }
        }
    }

    public void CallBack()
    {
        foreach (var character in characters)
        {
            character.CharacterCallBack();
        }

        // The Animator is disabled before the level effect starts and is not re-enabled here.
        if (GetComponent<Animator>() != null)
        {
            GetComponent<Animator>().enabled = false;
        }

        switch (_eLevel)
        {
            case ELevel.level_1:
                Level1CallBack();
                break;
            case ELevel.level_2:
                Level2CallBack();

                break;
            case ELevel.level_3:
                Level3CallBack();

                break;
        }
    }

    private void Level1CallBack()
    {
        // Moves to world position (10, 0, 0) over 3 seconds, after a 1 second delay.
        transform.DOMove(Vector3.right * 10, 3).SetDelay(1);
    }

    private void Level2CallBack()
    {
        // Schedules alternating sprite swaps between 1 and 2.8 seconds so the TV flickers, ending
        // on TV_2.
        Timer.Schedule(1,
            () => { TV.sprite = TV_2; }
            , this);

        Timer.Schedule(1.1f,
            () => { TV.sprite = TV_1; }
            , this);

        Timer.Schedule(1.5f,
            () => { TV.sprite = TV_2; }
            , this);

        Timer.Schedule(1.6f,
            () => { TV.sprite = TV_1; }
            , this);

        Timer.Schedule(2f,
            () => { TV.sprite = TV_2; }
            , this);

        Timer.Schedule(2.2f,
            () => { TV.sprite = TV_1; }
            , this);

        Timer.Schedule(2.4f,
            () => { TV.sprite = TV_2; }
            , this);

        Timer.Schedule(2.6f,
            () => { TV.sprite = TV_1; }
            , this);

        Timer.Schedule(2.8f,
            () => { TV.sprite = TV_2; }
            , this);
    }

    private void Level3CallBack()
    {
    }
}

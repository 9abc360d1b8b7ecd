public interface ICharacter
{
    void CharacterCallBack();
}

/*
 * Toggles the hint button's interactable state and, if a particle effect is assigned, shows it
 * only while the button is interactable.
 */
using UnityEngine;
using UnityEngine.UI;

public class FreeHintButton : MonoBehaviour
{
    public Button MyButton;
    
    [SerializeField]
    private ParticleSystem particles;
    
    public void SetInteractable(bool interactable)
    {
        MyButton.interactable = interactable;
        if( null != particles )
        {
            particles.gameObject.SetActive(interactable);
        }
    }
}

/*
 * Shows playerHealth as a row of heart images, with filled hearts in red and lost ones in black.
 */
using UnityEngine;
using UnityEngine.UI;

public class HealthCounter : MonoBehaviour
{
    public int playerHealth;
    [SerializeField] private Image[] hearts;
    void Start()
    {
        UpdateHealth();
    }

    public void UpdateHealth()
    {
        for(int i = 0; i < hearts.Length; i++)
        {
            // For example, health 2 with 3 hearts gives red, red, black. Health at 0 or below
            // turns every heart black.
            if(i < playerHealth)
            {
                hearts[i].color = Color.red;
            }
            else
            {
                hearts[i].color = Color.black;
            }
        }
    }
}

/*
 * Holds game state and UI in one place: menus, health display, end screens, music and sound
 * effects. The scene starts paused on the start menu. StartButton unpauses it, and the game-over
 * and mission-complete screens pause it again. Other scripts call the sound methods, and Damage
 * applies bullet hits to the HealthCounter.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject startMenu, controlsMenu, healthSystem, gameOverScreen, missionCompleteScreen;
    public AudioSource gameMenu, gameMusic, attackSFX, doorSFX, alertSFX, bulletFireSFX;
    [SerializeField] private HealthCounter heartControl;
    [SerializeField] private DamageController damage;
    
    void Start()
    {
        // A time scale of zero freezes timed gameplay until StartButton sets it back to 1.
        Time.timeScale = 0f;
        startMenu.SetActive(true);
        controlsMenu.SetActive(false);
        healthSystem.SetActive(false);
        gameOverScreen.SetActive(false);
        missionCompleteScreen.SetActive(false);
        gameMenu.Play();
        
    }

    public void StartButton()
    {
        Time.timeScale = 1f;
        startMenu.SetActive(false);
        healthSystem.SetActive(true);
        gameMenu.Stop();
        gameMusic.Play();
    }

    public void Controls()
    {
        startMenu.SetActive(false);
        controlsMenu.SetActive(true);
    }

    public void Back()
    {
        controlsMenu.SetActive(false);
        startMenu.SetActive(true);
    }

    public void Damage()
    {
        // The bullet damage comes from the one DamageController assigned here. UpdateHealth then
        // recolours the hearts.
        heartControl.playerHealth = heartControl.playerHealth - damage.bulletDamage;
        heartControl.UpdateHealth();
    }

    public void GameOverScreen()
    {
        // Health at or below 0 ends the game.
        if(heartControl.playerHealth <= 0)
        {
            // Pausing stops enemies and bullets behind the game-over screen.
            Time.timeScale = 0f;
            healthSystem.SetActive(false);
            gameOverScreen.SetActive(true);
        }
    }

    public void MissionCompleteScreen()
    {
        Time.timeScale = 0f;
        healthSystem.SetActive(false);
        missionCompleteScreen.SetActive(true);
    }

    public void Restart()
    {
        // Reloading runs Start again, so a restart returns to the paused start menu.
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void ExitGame()
    {
        // Application.Quit has no effect inside the Unity editor.
        Application.Quit();
    }

    public void PlayerAttack()
    {
        attackSFX.Play();
    }

    public void DoorOpen()
    {
        doorSFX.Play();
    }

    public void EnemyAlert()
    {
        alertSFX.Play();
    }

    public void BulletFire()
    {
        bulletFireSFX.Play();
    }
}

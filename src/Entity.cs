using UnityEngine;

// Classement de tous les murs, ennemis et joueurs
public class Entity : MonoBehaviour
{
	public float health;
	public float maxHealth = 10f;
	public GameObject deathPrefab; // Effet qui spawn quand il meurt

	public bool dead;
	public bool
		playersKill; // Si on doit appliquer les incrémentation sur les variables comme le compteur de personnages tués par le joueur

	private void Awake()
	{
		// Every entity starts at full health.
		health = maxHealth;
	}

	// "dmg" pour le dégât
	public virtual void TakeDamage(float dmg)
	{
		health -= dmg;
		// Health is clamped at 0 before Die, so overkill damage never leaves a negative value.
		if (health <= 0)
		{
			health = 0;
			Die();
		}
	}

	public virtual void Die()
	{
		if (dead)
		{
			return;
		}
		dead = true;
		if (playersKill)
		{
			// The count is stored in PlayerPrefs, so it persists between scenes and sessions.
			PlayerPrefs.SetInt("Kills", PlayerPrefs.GetInt("Kills") + 1);
			// Uses ==, so the medal is given only on the kill that reaches exactly 15.
			if ((PlayerPrefs.GetInt("Kills") == 15) && !MainMenu.medalsEarned[2])
			{
				MainMenu.medalsEarned[2] = true;
				PlayerPrefsX.SetBoolArray("MedalsWon", MainMenu.medalsEarned);
				FindObjectOfType<FadeGUI>().ShowMedal("Third");
			}
		}

		if (deathPrefab != null)
		{
			Instantiate(deathPrefab, transform.position, transform.rotation);
		}

		// The object is destroyed at the end of the frame; until then, dead stops a second hit from
		// dying again.
		Destroy(gameObject);
	}
}

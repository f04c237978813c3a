/*
 * Keeps the player's health, shield and damage-boost state in static fields that other scripts
 * read and write. Update clamps health and starts the death coroutine. It also plays the
 * low-health warning once and counts down the damage boost. TakeDamage and TakeShieldDamage lower
 * health, then update the health bar and flash the car body.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerStats : MonoBehaviour
{
	/// <summary>
	/// Static, so every instance shares these values and they last as long as the program runs.
	/// </summary>
	static public float curHealth = 100;
	static public float maxHealth = 100;
	
	static public float curShield;
	static public float maxShield = 100;
	
	public int lowHealth = 25;
	public int halfHealth = 50;
	public int highHealth = 75;
	
	GameObject player;
	
	public Color damageColor;
	Color originalColor;
	
	public float damageModifierTime = 10f;
	float countDown;
	static public bool damagePowerup = false;
	static public float damageModifier = 2f;
	
	public GameObject shield;
	static public bool activeShield = false;
	
	public GameObject headlights;
	
	public GameObject spread;
	public GameObject chainGun;
	public GameObject highExplosiveRounds;
	public GameObject strongRegularGun;
	public GameObject laserGun;
	public GameObject rocketLauncher;
	public GameObject missileLauncher;
	public GameObject torpedoLauncher;
	public GameObject mineLauncher;
	public GameObject depthChargeLauncher;
	
	public GameObject healthBar;
	
	public bool isLowHealth;
	
	Texture healthTexure;
	CarController carController;
	
	static public bool dontDestroy;
	static public bool levelLoading;
	public void Awake()
	{
		countDown = damageModifierTime;
	}
	
	public void Start()
	{
		carController = (CarController)GetComponent(typeof(CarController));
		
		player = GameObject.FindWithTag("Player");
		
		// Needs a child at "Player Car/Car_Body"; DamageIndicator recolours its material.
		carBody = transform.Find("Player Car/Car_Body");
		originalColor = carBody.renderer.material.color;
	}
	
	Transform carBody;
	public void Update()
	{
		// The if-else chain applies at most one of the three clamps in a frame.
		if(!CarController.playerDead && curHealth <= 0)
		{
			curHealth = 0;
			StartCoroutine(carController.Death());	
		}
		else if(curHealth > maxHealth)
		{
			curHealth = maxHealth;
		}
		else if(maxHealth < 1)
		{
			maxHealth = 1;	
		}
		
		// The 15 threshold is fixed here, and the flag stops the sound from repeating every frame.
		if(!isLowHealth && curHealth <= 15)
		{
			isLowHealth = true;
			AudioController.Play("LowHealth");	
		}
		
		if(damagePowerup)
		{
			// When the timer runs out, the boost ends and the timer refills to damageModifierTime
			// for the next boost.
			countDown -= 1 * Time.deltaTime;
			
			if(countDown <= 0)
			{
				damagePowerup = false;
				countDown = damageModifierTime;
				AudioController.Play("AmplifyDamageEnd");
				Debug.Log("End Powerup");
			}
		}
	}

	public void TakeDamage(int damage)
	{
		if(!CarController.playerDead)
		{
			AudioController.Play("PlayerHit");
			
			curHealth -= damage;	
			
			// The bar gets a fraction; for example 60 of 100 gives 0.6.
			healthBar.SendMessage("SetValueF", curHealth / maxHealth);
			
			StartCoroutine(DamageIndicator());
		}
	}
	
	public void TakeShieldDamage(int damage)
	{
		if(!CarController.playerDead)
		{
			AudioController.Play("PlayerHit");
			if(!shield.activeSelf)
			{
				curHealth -= damage;
				
				healthBar.SendMessage("SetValueF", curHealth / maxHealth);
				StartCoroutine(DamageIndicator());
			}
			else 
			{
			
			
				// With shield 30 and damage 50, health loses 20 and the shield drops to 0 and is
				// hidden; with damage 20 the shield drops to 10, health is untouched and there is
				// no flash.
				if(damage >= curShield)
				{
					curHealth -= (damage - curShield);
					healthBar.SendMessage("SetValueF", curHealth / maxHealth);
					curShield = 0;
					
					shield.SetActive(false);
					activeShield = false;
				}
				else 
				{
					curShield -= damage;
				}
			}
		}
	}

	/// <summary>
	/// Flashes the damage colour for 0.1 s, then restores the slimed colour if the car is slowed,
	/// or else the original colour.
	/// </summary>
	public IEnumerator DamageIndicator()
	{
		carBody.renderer.material.color = damageColor;
		yield return new WaitForSeconds(0.1f);
		if(carController.slowed)
			carBody.renderer.material.color = carController.slimedColor;
		else
			carBody.renderer.material.color = originalColor;
	}
} 

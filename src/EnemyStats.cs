/*
 * Tracks an enemy's health and carries out its death. TakeDamage lowers health and flashes the
 * boss or exposed-root mesh. Update detects health at or below zero once, then awards score,
 * triggers the killstreak and calls the Death routine of whichever enemy type flag is set, rolling
 * loot for most types. Death fades this object's own material toward a fixed color over one
 * second.
 */
using System;
using UnityEngine;
using System.Collections;


[Serializable]
public class EnemyStats : MonoBehaviour
{
	public float curEnemyHealth = 100;
	public float maxEnemyHealth = 100;
    public int points = 10;
    public bool useTargetCrosshair;
    private UILabel scoreUI;
    public Color damageColor;   // The color the enemy turns when they take damage.
    private Color originalColor;    // The original color of the enemy.
    private Score player;
    private LootTable loot;
    public GameObject amoeba;
    public bool exposedRoot;
    public Transform targetCrosshair;
    public bool thrasher;
    public bool spitter;
    public bool pincher;
    public bool driller;
    public bool screamer;
    public bool hopper;
    public bool boss1;
    public GameObject healthBar;
    /// <summary>
    /// Only assigned for boss1 or exposedRoot, which are also the only cases in TakeDamage that use
    /// it.
    /// </summary>
    private GameObject mesh;
    public bool dead;

    // Use this for initialization
	public virtual void Start ()
	{
        player = (Score)GameObject.FindWithTag("Player").GetComponent(typeof(Score));
        scoreUI = (UILabel)GameObject.Find("UI Root (3D)/Camera/Panel/TopRightAnchor/Score Text").GetComponent(typeof(UILabel));
        loot = (LootTable)GetComponent(typeof(LootTable));
        
        if (boss1){
            mesh = transform.Find("Boss1Model/Cube_010").gameObject;
            originalColor = mesh.renderer.material.color;
        } else if (exposedRoot) {
        	mesh = gameObject;
        	originalColor = mesh.renderer.material.color;
        }
        
	}
	
	// Update is called once per frame
	public virtual void Update ()
	{
        // The dead flag makes this block run once; later frames skip it even while health stays at
        // or below zero.
        if (curEnemyHealth <= 0 && !dead) {
        	dead = true;
        	
        	if (exposedRoot && useTargetCrosshair){
        		((TargetCrosshair)targetCrosshair.gameObject.GetComponent(typeof(TargetCrosshair))).DisableTriggers();
            	PoolManager.Pools["GUI"].Despawn(targetCrosshair);
        	}
            if (player.killstreakActive){
                // This doubles the stored points field itself, not just the amount added this
                // time.
                points = points * 2;
            }
            player.CallStartKillstreak();
            player.score = player.score + points;
            scoreUI.text = player.score.ToString();
        	if (exposedRoot){
        		AudioController.Play("AmoebaDeath");
        		Destroy(amoeba);
        		StartCoroutine(Death());
        	}
            // Type flags are checked in this order and only the first match runs; boss1 runs
            // nothing here.
            if (thrasher){
                StartCoroutine(((Thrasher)GetComponent(typeof(Thrasher))).Death());
                loot.CalculateLoot();
            } else if (spitter){
                StartCoroutine(((Spitter)GetComponent(typeof(Spitter))).Death());
                loot.CalculateLoot();
            } else if (pincher){
                StartCoroutine(((Pincher)GetComponent(typeof(Pincher))).Death());
                loot.CalculateLoot();
            } else if (driller){
                ((Driller)GetComponent(typeof(Driller))).Death();
                loot.CalculateLoot();
            } else if (screamer){
                ((Screamer)GetComponent(typeof(Screamer))).Death();
                loot.CalculateLoot();
            } else if (hopper){
                StartCoroutine(((Hopper)GetComponent(typeof(Hopper))).Death());
                loot.CalculateLoot();
            } else if (boss1){
                
            }
        }
        // Health is clamped to the maximum each frame, so healing above the maximum lasts at most
        // one frame.
        if (curEnemyHealth > maxEnemyHealth) {
        	curEnemyHealth = maxEnemyHealth;      	
        }
	}

	public virtual IEnumerator TakeDamage (int damage)
	{
	    // Health drops even after death; only the visual feedback below is skipped.
	    curEnemyHealth -= damage;
        print(curEnemyHealth);
        if (!dead){
        if (boss1 || exposedRoot){
            if (boss1) {
                // Sends the health fraction to the bar; for example 40 of 100 sends 0.4.
                healthBar.SendMessage("SetValueF", curEnemyHealth/maxEnemyHealth); 
            }
	    	mesh.renderer.material.color = damageColor;  
			yield return new WaitForSeconds(.1f);  
			mesh.renderer.material.color = originalColor;	      		
    	}
    }
	}
	
	public virtual IEnumerator Death (){
        collider.enabled = false;
        float t = 0;
        // A rate of one per second makes t reach 1, and the fade end, after about one second.
        float rate = 1.0f/1.0f;
        Color colorStart = renderer.material.color;
         
        while (t < 1.0f) {
            t += Time.deltaTime * rate;
            renderer.material.color = Color.Lerp(colorStart, new Color(139f/255f, 106f/255f, 90f/255f), t);
            yield return null;
        }
    }
    /// <summary>
    /// Changes the color restored after a damage flash; the current material color is not touched
    /// here.
    /// </summary>
    public virtual void ChangeColor (Color color) {
        originalColor = color;
    }
}

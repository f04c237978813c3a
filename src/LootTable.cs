using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class LootTableData
{    
    public GameObject loot;//prefabs of item
    public int dropChance;//rate it will drop
}
[System.Serializable]//Needed to work in inspector
public class LootTable : MonoBehaviour
{        
    #region Loot Attributes    
    /// <summary>
    /// Percent chance from 0 to 100; Random.Range(1, 101) yields 1 to 100, so 25 drops on rolls
    /// from 1 to 25.
    /// </summary>
    public int lootDropChance = 25;//rate any given item would drop    
    public float velocityX = 5;//directional coordinates for item to move in x axis
    public float velocityY = 5;//directional coordinates for item to move in y axis
    public float yOffset = 1f;//offset drop point for item position from the destroyed enemy
    public int lowHealth = 15;//low health value
    public bool boss = false;//special case loot drop for bosses
    public GameObject beam;//used for dropping loot during final boss fight in his reactor object
    #endregion
    public LootTableData[] lootTable;//create an inspector view for loot table data in array
    private GameObject selectedLoot;
    /// <summary>
    /// DropLoot only spawns once CalculateLoot has set this; it is never reset here, so later
    /// direct calls to DropLoot would still drop.
    /// </summary>
    private bool canDropLoot;//ensures item will not drop subsequently less more then once
    private bool defaultWeaponFlag;//check for weapon flag
    private int[] baseDropChances;//the table's weights before any boost

    // Use this for initialization
    public void Start()
    {

    }
    // Update is called once per frame
    public void Update()
    {

    }

    /// <summary>
    /// Method chooses a random value that determines if an item would drop
    /// </summary>
    public void CalculateLoot()
    {
        // This is the only place canDropLoot is set; RandomItem and DropLoot rely on this gate.
        if (Random.Range(1, 101) <= lootDropChance)//determines if item should drop based on drop rate 1-100%
        {
            canDropLoot = true;//allow loot to drop
            // Each roll boosts from the table's own weights, so the boosts below never compound.
            if (baseDropChances == null) baseDropChances = System.Array.ConvertAll(lootTable, e => e.dropChance);
            for (int i = 0; i < lootTable.Length; i++) lootTable[i].dropChance = baseDropChances[i];
            #region no weapon fix
            defaultWeaponFlag = false;
            if(GameObject.FindWithTag("PrimaryWeapon").name == "Regular Gun")
            {
                defaultWeaponFlag = true;//not allow ammo to drop seeing the standard weapon does not use it
                if (!(PlayerStats.curHealth < lowHealth))//make sure player does not have low health before increasing drop rate
                {
                    for (int i = 0; i < lootTable.Length; i++)
                    {
                        if (lootTable[i].loot.CompareTag("Weapon"))//check any items with the weapon tag and increase thier drop rate
                        {
                            // The boost is written into the table for this roll: 10 becomes 15.
                            lootTable[i].dropChance = (int)(lootTable[i].dropChance * 1.5f);
                        }
                    }
                }
            }                       
            #endregion
            #region low health fix
            // This uses curHealth <= lowHealth, while the weapon boost above needs curHealth >=
            // lowHealth; at exactly 15, both boosts apply.
            if (!(PlayerStats.curHealth > lowHealth))//make sure player has low health before increasing drop rate
            {
                for (int i = 0; i < lootTable.Length; i++)
                {
                    if (lootTable[i].loot.CompareTag("Consumable"))//check any items with the consumable tag and increase thier drop rate
                    {
                        // Also for this roll only: 10 becomes 12.
                        lootTable[i].dropChance = (int)(lootTable[i].dropChance * 1.2f);
                    }
                }
            }            
            #endregion
            RandomItem();//select random item from loot table
        }
    }

    /// <summary>
    /// Method that finds a random item based on drop count
    /// </summary>
    public void RandomItem()
    {
        // Weighted pick. With weights 10, 30 and 60, total is 100; a selection from 0 to 9 picks
        // the first item, 10 to 39 the second, and 40 to 99 the third.
        int total = 0;//total of all drop rates from individual items
        //calculate total drop rates from items
        for (int i = 0; i < lootTable.Length; i++)
        {
            total += lootTable[i].dropChance;
        }
        // With a total of 0, Random.Range(0, 0) returns 0, no entry matches, and selectedLoot
        // keeps its previous value, null on the first call.
        int selection = Random.Range(0, total);//choose random drop count to select item
        int currentWeight = 0;//placeholder drop count
        //determine item to drop
        for (int i = 0; i < lootTable.Length; i++)
        {
            currentWeight += lootTable[i].dropChance;
            if (selection < currentWeight)//choose item to drop
            {
                selectedLoot = lootTable[i].loot;//item picked to drop
                break;
            }
        }
        #region E-tank Fix
        // Rerolls by recursion; if every entry is an E-tank or excluded ammo while the condition
        // holds, the recursion never ends.
        if(selectedLoot.name == "E-tank" && PlayerStats.curHealth >= PlayerStats.maxHealth)//player has max health item will choose a new random pickup
        {
            Debug.Log(selectedLoot.name);
            RandomItem();//pick random item in loot table again if health is full
        }
        #endregion
        else if(defaultWeaponFlag && selectedLoot.CompareTag("Ammo"))//check for no weapon and ammo drop
        {
            Debug.Log(selectedLoot.name);
            RandomItem();//pick random item in loot table again if the weapon uses no ammo
        }
        else
        {
            DropLoot();//call the method to drop after picking an item
        }
    }

    /// <summary>
    /// Method that passes parameters to drop loot item 
    /// </summary>
    public void DropLoot()
    {
        //checks to make sure item is in item table and receives a random drop within range
        if (canDropLoot && selectedLoot != null)
        {            
            // Spawning from the pool reuses objects; Item despawns them back into the same
            // Powerups pool.
            Transform loot = null;
            if (!boss)//checks for non boss
            {
                #region Gets item from pool
                loot = PoolManager.Pools["Powerups"].Spawn(selectedLoot.transform,
                    new Vector3(transform.position.x,
                                transform.position.y + yOffset,
                                transform.position.z),
                                selectedLoot.transform.rotation) as Transform;//converts game object from pool manager to instantiatable
                #endregion
            }
            else//boss drop object
            {
                #region Gets item from pool
                loot = PoolManager.Pools["Powerups"].Spawn(selectedLoot.transform,
                    new Vector3(beam.transform.position.x,
                                beam.transform.position.y + yOffset,
                                0),
                                selectedLoot.transform.rotation) as Transform;//converts game object from pool manager to instantiatable
                #endregion
            }                        
            #region Loot Movement
            // The y and x velocities are set in two steps that each keep the other axes, which
            // amounts to (velocityX, velocityY, z unchanged).
            loot.rigidbody.velocity = new Vector3(loot.rigidbody.velocity.x,velocityY,loot.rigidbody.velocity.z);
            loot.rigidbody.velocity = new Vector3(velocityX,loot.rigidbody.velocity.y,loot.rigidbody.velocity.z);
            #endregion
        }
    }
}

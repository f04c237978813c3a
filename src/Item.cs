using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class Item : MonoBehaviour
{
    #region Pickup Vars
    public int itemPickupValue = 1;//item pickup value use for health, ammo, powerups and score
    private GameObject itemPickup;
    public int healthPickup = 25;
    public bool amplifyDamage;
    private bool itemPickupFlag;//flag only allow instant pickups during event (other wise item will only be maxed)
    private GameObject primaryWeapon;
    private GameObject muzzleFlash;
    private GameObject muzzleFlash2;
    private GameObject muzzleFlash3;
    public int weaponPickup;
    public bool rotateItem;//bollean that rotates item if checked
    #endregion
    #region Particle Vars
    private UILabel ammoUI;
    private HUD weaponUI;
    private Tips tipsUI;
    private GameObject particles;
    private GameObject glow;//object in pickup
    private GameObject gem;
    private GameObject gem2;
    private GameObject gem3;
    private bool collected = false;//check for if collectible is collected
    #endregion
    #region Other
    private PlayerStats playerStats;
    private CarController carController;
    #endregion
    // use this for intialization
    public void Start()
    {
        // itemPickup is this same object, so every tag check below reads this pickup's own tag.
        itemPickup = gameObject;//gets pickup in scene
        ammoUI = (UILabel)GameObject.Find("UI Root (3D)/Camera/Panel/TopLeftAnchor/Ammo Text").GetComponent(typeof(UILabel));
        weaponUI = (HUD)GameObject.Find("UI Root (3D)").GetComponent(typeof(HUD));
        tipsUI = (Tips)GameObject.Find("UI Root (2D)").GetComponent(typeof(Tips));
        // Assumes exactly one object tagged Player with PlayerStats and CarController; if it is
        // missing, Start throws.
        playerStats = (PlayerStats)GameObject.FindWithTag("Player").GetComponent(typeof(PlayerStats));
        carController = (CarController)GameObject.FindWithTag("Player").GetComponent(typeof(CarController));
        if (rotateItem)//check if the item should rotate
        {
            #region Rotation
            // Loops a one-unit y rotation every two seconds with linear easing, so the spin has
            // constant speed and no pause.
            iTween.RotateBy(gameObject, iTween.Hash("y", 1, "time", 2, "easetype", "linear", "looptype", "loop"));//passes a loop command to the iTween rotate method
            #endregion
        }
        if (amplifyDamage)//check for powerup pickup sound to play
        {
            AudioController.Play("AmplifyDamagePowerup", gameObject.transform);
        }
        //getting particle system if pickup is a collectible
        if(itemPickup.tag == "Collectible Common" || itemPickup.tag == "Collectible Uncommon" || itemPickup.tag == "Collectible Rare")
        {
            #region Gets Particles and Glow
            // Rare collectibles have no sparkle child, so particles stays null for them; the rare
            // pickup branch never touches particles.
            if(itemPickup.tag != "Collectible Rare")
            {
                particles = transform.Find("Collectible Sparkle").gameObject;
            }            
            // Only common collectibles own the three gem children; the uncommon and rare branches
            // must not disable gem, gem2 or gem3.
            if (itemPickup.tag == "Collectible Common")
            {
                glow = transform.Find("YellowGlow").gameObject;
                gem = transform.Find("Gem").gameObject;
                gem2 = transform.Find("Gem2").gameObject;
                gem3 = transform.Find("Gem3").gameObject;
            }
            else
            {
                glow = transform.Find("YellowGlow Full").gameObject;//get object in collectible
            }
            #endregion
        }
    }
    /*
    * this method checks to see if the car connects with the pickup objects then checks its tag to determine product plus count and pickup
    * @param
    *       Collider from the object used for collisions
    * @return void
    */
    public void OnTriggerEnter(Collider player)
    {
        // The root tag is checked so that any child collider of the car counts as the player.
        if(player.collider.transform.root.tag == "Player")//checks for player to grab pickup
        {
            if(itemPickup.tag == "Weapon")
            {
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).weapon = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).weapon + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                // Despawn is only called while active, so a second trigger on an already returned
                // pool object does not despawn twice.
                if(gameObject.activeSelf)
                {
                    PoolManager.Pools["Powerups"].Despawn(gameObject.transform);
                }
                // The current weapon must be found before the new one is activated; once several
                // objects carry the tag, FindWithTag could return either.
                primaryWeapon = GameObject.FindWithTag("PrimaryWeapon");
                muzzleFlash = ((Firearm)primaryWeapon.transform.Find("bulletSpawn").GetComponent(typeof(Firearm))).muzzleFlash;
                //deactivates muzzle flash when weapon is switched
                if (muzzleFlash)
                {
                    muzzleFlash.SetActive(false);
                    // The Spreader has three bullet spawns, each with its own muzzle flash, and
                    // all three must be hidden before the weapon is disabled.
                    if (primaryWeapon.name == "Spreader")
                    {
                        muzzleFlash2 = ((Firearm)primaryWeapon.transform.Find("bulletSpawn2").GetComponent(typeof(Firearm))).muzzleFlash;
                        muzzleFlash3 = ((Firearm)primaryWeapon.transform.Find("bulletSpawn3").GetComponent(typeof(Firearm))).muzzleFlash;
                        muzzleFlash2.SetActive(false);
                        muzzleFlash3.SetActive(false);
                    }
                }
                primaryWeapon.SetActive(false);//make current primary weapon inactive due to new upgrade is picked up                
                AudioController.Play("PickupWeapon");//play pickup audio
                #region Activate weapon
                // weaponPickup 0, 1 and 2 select spread, chainGun and highExplosiveRounds; any
                // other value activates nothing, and primaryWeapon below may then be null.
                if(this.weaponPickup == 0)
                {
                    ((PlayerStats)player.collider.transform.root.gameObject.GetComponent(typeof(PlayerStats))).spread.SetActive(true);
                }
                else if(this.weaponPickup == 1)
                {
                    ((PlayerStats)player.collider.transform.root.gameObject.GetComponent(typeof(PlayerStats))).chainGun.SetActive(true);
                }
                else if(this.weaponPickup == 2)
                {
                    ((PlayerStats)player.collider.transform.root.gameObject.GetComponent(typeof(PlayerStats))).highExplosiveRounds.SetActive(true);
                }
                #endregion                
                // Looks the weapon up again because the old one was just deactivated, and
                // FindWithTag only returns active objects.
                primaryWeapon = GameObject.FindWithTag("PrimaryWeapon");//gets new weapon
                if (primaryWeapon)//makes sure that they only refill if the car have weapons
                {//refill ammo when picked up
                    ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).curAmmo = ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).maxAmmo;
                    // "D2" pads to two digits, so 7 shows as 07.
                    ammoUI.text = ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).curAmmo.ToString("D2");
                    weaponUI.SwitchWeaponHUD(primaryWeapon.name);//switch hud using the name of the weapon prefab
                }
            }
            if (itemPickup.tag == "Consumable")
            {
                // Health at or above max skips the whole pickup; the item stays in the scene and
                // can be taken later.
                if (!(PlayerStats.curHealth >= PlayerStats.maxHealth))//make sure you do not pick up if at max health
                {
                    // Clamped, so 90 + 25 gives the max of 100.
                    PlayerStats.curHealth = Mathf.Min(PlayerStats.curHealth + healthPickup, PlayerStats.maxHealth);
                    ((PlayerStats)player.collider.transform.root.gameObject.GetComponent(typeof(PlayerStats))).healthBar.SendMessage("SetValueF", PlayerStats.curHealth / 100);
                    playerStats.isLowHealth = false;
                    AudioController.Stop("LowHealth");//end audio in case player was in low health
                    // The flag ties the collect-and-despawn step to a real heal, so a full-health
                    // car never consumes the item.
                    itemPickupFlag = true;//set attribute after it checks whether is max health
                    carController.CallHealthPickupEffect();
                }
                if (itemPickupFlag)
                {
                    #region pickup
                    itemPickupFlag = false;//reset flag to false after collecting item
                    ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).consumable = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).consumable + itemPickupValue;
                    ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                    if (gameObject.activeSelf)//if item is active remove it from game
                    {
                        PoolManager.Pools["Powerups"].Despawn(gameObject.transform);
                        AudioController.Play("PickupHealth");//play pickup audio
                    }
                    #endregion
                }
            }
            if (itemPickup.tag == "Ammo")
            {
                primaryWeapon = GameObject.FindWithTag("PrimaryWeapon");
                // The Regular Gun is not refilled, but the ammo pickup is still consumed and its
                // sound still plays.
                if(primaryWeapon.name != "Regular Gun")
                {
                    ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).curAmmo = ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).maxAmmo;
                    ammoUI.text = ((Ammo)primaryWeapon.gameObject.GetComponent(typeof(Ammo))).curAmmo.ToString("D2");
                    carController.CallAmmoPickupEffect();
                }
                #region Pickup
                if (gameObject.activeSelf)//if item is active remove it from game
                {
                    PoolManager.Pools["Powerups"].Despawn(gameObject.transform);
                    AudioController.Play("PickupAmmo");//play pickup audio
                }
                #endregion
            }
            #region Powerups and Trophies
            if (itemPickup.tag == "AmpDamage")
            {                
                #region grab
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).powerup = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).powerup + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                // Powerups and trophies use Destroy, not the pool, so they must not be spawned
                // from the Powerups pool.
                PlayerStats.damagePowerup = true;
                AudioController.Play("PickupAmplifyDamage");//play pickup audio
                Debug.Log("Start Powerup");
                Destroy(gameObject);//remove object from game
                // This runs after Destroy on the same frame; the object is only removed at the end
                // of the frame, so the log still prints.
                Debug.Log("Obtained powerup: " + itemPickup);
                #endregion
            }
            if (itemPickup.tag == "Shield")
            {                
                #region grab
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).powerup = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).powerup + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                ((PlayerStats)player.collider.transform.root.gameObject.GetComponent(typeof(PlayerStats))).shield.SetActive(true);
                PlayerStats.activeShield = true;
                // Setting curShield to 100 resets it to full on every shield pickup, even if a
                // shield is already active.
                PlayerStats.curShield = 100;
                Destroy(gameObject);//remove object from game
                Debug.Log("Obtained powerup: " + itemPickup);
                #endregion
            }
            if(itemPickup.tag == "Trophy")
            {
                #region grab
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).trophy = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).trophy + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                Destroy(gameObject);//remove object from game
                Debug.Log("Obtained trophy: " + itemPickup);
                #endregion
            }
            #endregion            
            #region Collectible Pickups
            // collected guards against repeat triggers during the three seconds the object lingers
            // before Destroy.
            if (collected == false && itemPickup.tag == "Collectible Common")//make sure collectible is only collected once
            {
                collected = true;//mark item as it has been collected
                #region Looting
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleCommon = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleCommon + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                // The tip is shown only while the matching flag is unset; Tips is expected to set
                // the flag so the tip appears once.
                if(!tipsUI.commonFlag)
                {
                    tipsUI.ShowTip(1);
                }
                renderer.enabled = false;//turn off textures in pickup object
                glow.SetActive(false);//turn off object
                gem.SetActive(false);
                gem2.SetActive(false);
                gem3.SetActive(false);
                // The collider is turned off so the car cannot trigger this pickup again while the
                // particles fade.
                collider.enabled = false;//turn off collider in parent
                // Stopping emission rather than destroying at once lets particles already emitted
                // finish during the delayed Destroy.
                particles.particleEmitter.emit = false;//turn off particle emitter
                Debug.Log("Obtained common collectible: " + itemPickup);
                #endregion
                #region Sound
                AudioController.Play("Coins");//play audio
                #endregion
                // The three-second delay gives the sparkle time to fade before the object is
                // removed.
                Destroy(gameObject,3);//allow particle to fade out and removes it from stage
            }
            if (collected == false && itemPickup.tag == "Collectible Uncommon")//make sure collectible is only collected once
            {
                collected = true;//mark item as it has been collected
                #region Looting
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleUncommon = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleUncommon + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                if (!tipsUI.uncommonFlag)
                {
                    tipsUI.ShowTip(2);
                }
                renderer.enabled = false;//turn off textures in pickup object
                glow.SetActive(false);//turn off object
                collider.enabled = false;//turn off collider in parent
                particles.particleEmitter.emit = false;//turn off particle emitter
                Debug.Log("Obtained uncommon collectible: " + itemPickup);
                #endregion
                #region Sound
                AudioController.Play("Chant");//play audio
                #endregion
                Destroy(gameObject,3);//allow particle to fade out and removes it from stage                
            }
            if (collected == false && itemPickup.tag == "Collectible Rare")//make sure collectible is only collected once
            {
                collected = true;//mark item as it has been collected
                #region Looting
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleRare = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).collectibleRare + itemPickupValue;
                ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal = ((ItemSystem)player.collider.transform.root.gameObject.GetComponent(typeof(ItemSystem))).itemTotal + itemPickupValue;//full total
                if (!tipsUI.rareFlag)
                {
                    tipsUI.ShowTip(3);
                }
                renderer.enabled = false;//turn off textures in pickup object
                glow.SetActive(false);//turn off object
                // Rare collectibles have no particles, so no emitter is stopped here.
                collider.enabled = false;//turn off collider in parent
                Debug.Log("Obtained rare collectible: " + itemPickup);
                #endregion
                Destroy(gameObject,3);//allow particle to fade out and removes it from stage                
            }
            #endregion
        }
    }
}

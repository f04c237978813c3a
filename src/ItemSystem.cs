/*
 * Keeps the player's pickup counts per category; Item's trigger handler adds each pickup's value
 * to one category and to itemTotal.
 */
using UnityEngine;

[System.Serializable]//Needed to work in inspector
public class ItemSystem: MonoBehaviour 
{
    #region Item Vars   
    public int itemTotal;
    public int weapon;
    public int consumable;
    public int powerup;
    public int trophy;
    public int collectibleCommon;
    public int collectibleUncommon;
    public int collectibleRare;
    #endregion
	public void Update () 
    {
	    
	}
}

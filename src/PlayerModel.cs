/*
 * Holds a player's open flag and three upgrade levels, starting false and zero.
 */
using UnityEngine;

public class PlayerModel  
{
    
    public PlayerModel()
    {
        isOpen = false;
        hpLevel = 0;
        magnetLevel = 0;
        flyLevel = 0;
    }

    public bool isOpen { get; set; }
    public int hpLevel {get;set;} 
    public int magnetLevel {get;set;} 
    public int flyLevel {get;set;}
}

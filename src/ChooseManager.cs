/*
 * Static run setup read by GameManager and Item: the player index, upgrade levels and gold
 * doubling.
 */
using UnityEngine;

public class ChooseManager {
	public static int			Player_ID		= 0;
	public static PlayerModel	Player_Model	= new PlayerModel();
	public static bool			Gold_Double		= false;
}

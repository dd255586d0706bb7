/*
 * Holds public references to the player's CharaHealth and CommonDead components.
 */
using UnityEngine;

public class PlayerPresenter : MonoBehaviour
{
	public CharaHealth	Health;
	public CommonDead	Dead;
}

/*
 * Empty state the manager switches its machine to when it is disabled.
 */
using UnityEngine;

namespace BarrelsGame{

	public class GameOver : FSMState<BarrelsGameManager>
	{
	}

}

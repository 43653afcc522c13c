using UnityEngine;

/// <summary>
/// Passes enemy and civilian events from the characters to the level controller.
/// </summary>
public class RelayEvents {

	public enum CurrentEvent { EnemyDied, CiviliansEscaped }

	public delegate void EnemyRemovedHandler(CurrentEvent currEvent, Transform t, int killer);
	public delegate void CivilianDiedHandler(Transform t);

	public static event EnemyRemovedHandler EnemyRemoved;
	public static event CivilianDiedHandler CivilianDied;

	public static void RemoveEnemy(CurrentEvent currEvent, Transform t, int killer){
		if(EnemyRemoved != null)
			EnemyRemoved(currEvent, t, killer);
	}
}

/*
 * Counts how many times the area has been entered and not yet left. On the first entry it
 * schedules the enemy's activation after timer seconds and shows an optional alert. When the count
 * falls back to zero it cancels that pending activation and deactivates the enemy if it is active.
 */
using UnityEngine;

public class EnemyTrigger : MonoBehaviour {
	public Enemy enemy;
	public float timer;

	private GUIWindow alert;

	private int inArea;


	private void Awake()
	{
		alert = GetComponent<GUIWindow>();
	}


	
	private void EnteredArea() {
		inArea++;
		if (inArea == 1) {
			Invoke("TriggerEnemy", timer);
			if(alert != null)
			{
				alert.Enable();
			}
		}
	}
	
	private void ExitedArea() {
		// The floor at zero stops extra exits from driving the count negative, so the next entry
		// still counts as the first.
		inArea = Mathf.Max(inArea-1, 0);
		if (inArea == 0) {
			CancelInvoke();
			if (enemy.isActive) {
				enemy.Deactivate();
			}
		}
	}

	private void TriggerEnemy() {
		enemy.Activate();
	}

	private void Reset() {
		inArea = 0;
		CancelInvoke();
	}
}

using UnityEngine;

/// <summary>
/// A lock opened only by the key object with the same id; solving it is kept in the progress.
/// </summary>
public class KeyLock : MonoBehaviour
{
	public int id;

	public MonoBehaviour scriptWithMethodToInvoke;
	public string methodToInvoke;

	public bool UseKeyWIthID(int keyId)
	{
		if (keyId != id)
		{
			return false;
		}

		StatsManager.Instance.AddToSolvedKeyLocksList(keyId);
		// The used key stays recorded as taken, so it is not laid out in the level again.
		StatsManager.Instance.SetTakenKeyObjectState(keyId, true);
		if (scriptWithMethodToInvoke != null)
		{
			scriptWithMethodToInvoke.Invoke(methodToInvoke, 0);
		}
		return true;
	}
}

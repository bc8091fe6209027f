/// <summary>
/// Base for worlds, with empty update, mission unlock and track-check hooks.
/// </summary>
public abstract class World {
	
	int missionsUnlocked;

	public virtual void Update() {
	}

	public virtual void UnlockMission(int missionConstant) {
	}

	public virtual void CheckTracksUnlocked() {
	}
}

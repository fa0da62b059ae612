/// <summary>
/// A power tied to a bot character that answers spin, attack, collision, punch and fall events,
/// each with a bool.
/// </summary>
public interface IPower {

	void setBotReference(Character character);

	bool takeActionSpinning();

	bool takeActionAttacking();

	bool takeActionCollision(Character other);

	bool takeActionPunch(Character other);

	bool takeActionFalling();
}

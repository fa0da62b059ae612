/// <summary>
/// A multiplayer mode that restarts, draws, and is told when a character or bot falls.
/// </summary>
public interface IMultiplayerMode {

	void restart();

	void draw();

	void characterFallen(Character character, bool isBot);
}

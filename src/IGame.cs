/*
 * Contract of a game mode; while one runs, Util sends it the Back button as clicBtn("Back").
 */
using com.ethereal.display.components;

public interface IGame {

	void Start(EthComponentManager gui);

	void draw();

	void destroy();

	void characterFallen(Character character, bool isBot);

	void coinTaken();

	void clicBtn(string itemName);
}

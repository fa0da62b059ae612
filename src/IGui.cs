/*
 * A screen that Util.gotoInteface builds on a manager and sends Back to.
 */
using com.ethereal.display.components;

public interface IGui {

	void Start(EthComponentManager gui);

	void BackButtonPressed();
}

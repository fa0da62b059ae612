/*
 * Static helpers for screen switching, routing of the Back button, and ground-plane geometry
 * between characters. gotoInteface clears the shared manager, records the new screen and starts
 * it. BackButtonPressed later sends Back to the running game if there is one, and otherwise to
 * that recorded screen.
 */
using UnityEngine;
using com.ethereal.display.components;

public class Util {

	private static IGui currentInterface;
	private static EthComponentManager currentGui;

	public static void gotoInteface(IGui lastInterface, IGui nextInterface, EthComponentManager gui, string transition){
		gui.removeAllComponents();
		currentInterface = nextInterface;
		currentGui = gui;
		nextInterface.Start(gui);
	}

	public static EthComponentManager getCurrentGui(){
		return currentGui;
	}

	public static void setVisibleLastGUI(bool value){
		currentGui.visible = value;
	}

	public static void BackButtonPressed(){
		IGame game = GameController.instance.getCurrentGame();
		if(game != null){
			game.clicBtn("Back");
		}else{
			currentInterface.BackButtonPressed();
		}
	}

	/// <summary>
	/// Reads the number after a three-character prefix, up to any '(': "Bot12(Clone)" gives 12 and
	/// "Bot3" gives 3.
	/// </summary>
	public static int getNumberOfBot(string name){
		int end = name.IndexOf('(');
		return int.Parse(end < 0 ? name.Substring(3) : name.Substring(3, end - 3));
	}

	//Degrees between a's forward and the way from a to b, on the ground plane
	public static float getAngleBetweenCharacters(Transform a, Transform b){
		Vector3 forward = a.forward;
		Vector3 way = b.position - a.position;
		forward.y = 0;
		way.y = 0;
		return Vector3.Angle(forward, way);
	}

	public static float getDistanceBetweenCharacters(Vector3 p, Vector3 q){
		return Vector3.Distance(p, q);
	}

	//Positive when b is to the left of a's forward, negative when to the right
	public static float SignedAngle(Transform a, Transform b){
		Vector3 forward = a.forward;
		Vector3 way = b.position - a.position;
		forward.y = 0;
		way.y = 0;
		float angle = Vector3.Angle(forward, way);
		return Vector3.Cross(forward, way).y > 0 ? -angle : angle;
	}
}

/*
 * Opens and closes dialogs as child component managers of GameController's gui. Each show method
 * builds a window through openWindow, adds its buttons and pushes the window onto an internal
 * list. returnWindow, or a button wrapped by closeAndAnswer, removes it again by clearing its
 * components, hiding it and taking it off the list. The single instance is made on first use and
 * keeps that list for all callers.
 */
using System;
using System.Collections.Generic;
using com.ethereal.display.components;

//The dialogs, each a window above every screen and game
public class ManejadorVentanas {

	private static ManejadorVentanas instance;

	/// <summary>
	/// Open dialogs in opening order; the last one is the topmost and is the one returnWindow
	/// closes.
	/// </summary>
	private List<EthComponentManager> windows = new List<EthComponentManager>();

	public static ManejadorVentanas getInstance(){
		if(instance == null){
			instance = new ManejadorVentanas();
		}
		return instance;
	}

	private EthComponentManager openWindow(string title, string text){
		EthComponentManager root = GameController.instance.gui;
		EthComponentManager window = new EthComponentManager(root);
		window.AddTexture("dialogBg", -92, 0, "img:Screens/General/back_dialog");
		window.AddLabel(title, 220, 130, "w:230,fontColor:0.19_0.10_0.07,fontSize:28,align:MiddleCenter,font:Fonts/badankadonk");
		window.AddLabel(text, 180, 180, "w:310,wrap:true,fontColor:0.19_0.10_0.07,fontSize:18,align:MiddleCenter,font:Fonts/badankadonk");
		root.AddWindow(window);
		windows.Add(window);
		return window;
	}

	/// <summary>
	/// The window is closed before the callback runs, so a callback may open the next dialog; a
	/// null callback only closes.
	/// </summary>
	private Action<string> closeAndAnswer(EthComponentManager window, Action<string> callback){
		return delegate(string answer){
			closeWindow(window);
			if(callback != null){
				callback(answer);
			}
		};
	}

	private void closeWindow(EthComponentManager window){
		window.removeAllComponents();
		window.visible = false;
		windows.Remove(window);
	}

	public void showOkCancelDialog(string title, string text, bool showClose, bool isModal, Action<string> callback, string options){
		EthComponentManager window = openWindow(title, text);
		// options is appended straight after the sound key of both buttons, so it must be empty or
		// start with a comma; both buttons share one callback, which can tell them apart only by
		// the argument it receives.
		window.AddButton("ok", 205, 300, "img:Screens/General/Boton2,text:Ok,fontColor:1_1_1,font:Fonts/badankadonk,audioClic:Audio/fx/button" + options).setFunction(closeAndAnswer(window, callback));
		window.AddButton("cancel", 345, 300, "img:Screens/General/Boton_cancel,text:Cancel,fontColor:1_1_1,font:Fonts/badankadonk,audioClic:Audio/fx/button" + options).setFunction(closeAndAnswer(window, callback));
	}

	public void showOkDialog(string title, string text){
		EthComponentManager window = openWindow(title, text);
		window.AddButton("ok", 275, 300, "img:Screens/General/Boton2,text:Ok,fontColor:1_1_1,font:Fonts/badankadonk,audioClic:Audio/fx/button").setFunction(GameController.instance.clicBtn);
	}

	public void showNewStageDialog(string title, string text, int stage, string options, Action<string> callback){
		EthComponentManager window = openWindow(title, text);
		window.AddTexture("stage", 290, 220, "w:72,h:72,img:Screens/MenuArcade/Worlds/" + stage);
		window.AddButton("ok", 275, 300, "img:Screens/General/Boton2,text:Ok,fontColor:1_1_1,font:Fonts/badankadonk,audioClic:Audio/fx/button").setFunction(closeAndAnswer(window, callback));
	}

	public void showTutorialDialog(string text, Action<string> listener){
		EthComponentManager window = openWindow(string.Empty, text);
		window.AddButton("ok", 275, 300, "img:Screens/General/Boton2,text:Ok,fontColor:1_1_1,font:Fonts/badankadonk,audioClic:Audio/fx/button").setFunction(closeAndAnswer(window, listener));
	}

	/// <summary>
	/// Closes the most recent dialog; with none open it does nothing.
	/// </summary>
	public void returnWindow(){
		if(windows.Count > 0){
			closeWindow(windows[windows.Count - 1]);
		}
	}
}

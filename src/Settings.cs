/*
 * Shows volume sliders for sound effects and music, each paired with a progress bar that draws the
 * level. Both start from the values in GameData, and every slider move goes straight to EthAudio.
 * Leaving writes both slider values back to GameData and returns to Main.
 */
using com.ethereal.display.components;
using com.ethereal.util;
using com.ethereal.audio.ethAudio;
public class Settings : IGui {

	private EthComponentManager gui;

	private EthSlider sliderEffects;

    private EthSlider sliderMusic;

    private EthProgressBar progresEffects;

    private EthProgressBar progresMusic;

	
	public void Start(EthComponentManager gui) {
		this.gui = gui;
		
 		gui.AddTexture("bg", -92, 0, "img:Screens/Settings/Fondo");

		gui.AddLabel("SFX", 143, 132, "w:70,fontColor:1_1_1,fontSize:24,font:Fonts/badankadonk,align:MiddleLeft,decorateColor:0.3_0.3_0.3");
		gui.AddLabel("MUSIC", 143, 267, "w:70,fontColor:1_1_1,fontSize:24,font:Fonts/badankadonk,align:MiddleLeft,decorateColor:0.3_0.3_0.3");

        float prefrencesEffects = GameData.getInstance().getEffects();
        float prefrencesMusic = GameData.getInstance().getMusic();

        // The names cross over. The bar "progressMusic" and slider "sliMusic" belong to effects,
        // while "progressEffects" and "sliEffects" belong to music. sliderChange matches on these
        // names, so renaming one side means renaming the other.
        progresEffects = gui.AddProgressBar("progressMusic", 135, 164, "w:333,h:53,img:Screens/Settings/bar");
        progresMusic = gui.AddProgressBar("progressEffects", 135, 299, "w:333,h:53,img:Screens/Settings/bar");
        progresEffects.setValue(prefrencesEffects);
        progresMusic.setValue(prefrencesMusic);
        
        sliderEffects = gui.AddSlider("sliMusic", 135, 156, "img:Screens/Settings/barTransparent").setFunction(sliderChange);
        sliderMusic = gui.AddSlider("sliEffects", 135, 292, "img:Screens/Settings/barTransparent").setFunction(sliderChange);
   		
   		gui.AddTexture("over1", 121, 157, "img:Screens/Settings/Bar_Medida");
   		gui.AddTexture("over2", 122, 292, "img:Screens/Settings/Bar_Medida");
   		
        // The sliders take the same saved values as the bars, so both start at the stored level.
        sliderEffects.setValue(prefrencesEffects);
        sliderMusic.setValue(prefrencesMusic);

        gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button")
        	.setFunction(clicBtn);
	}

	public void sliderChange(string sliderName, float valor) {
        switch (sliderName) {
            case "sliMusic":
                progresEffects.setValue(valor);
                EthAudio.getInstance(null).setEffectsVolume(valor);
                break;
            case "sliEffects":
               	progresMusic.setValue(valor);
                EthAudio.getInstance(null).setMusicVolume(valor);
            break;
        }
    }

    /// <summary>
    /// Saves on any click, whatever the name, so the values reach GameData from both the back
    /// button and BackButtonPressed.
    /// </summary>
    public void clicBtn(string txt) {
        GameData.getInstance().setMusic(sliderMusic.getValue());
        GameData.getInstance().setEffects(sliderEffects.getValue());
        Util.gotoInteface(null, new Main(), gui, "TopDown");
    }
    
	public void BackButtonPressed() {
		clicBtn("Back");
	}
}

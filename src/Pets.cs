/*
 * Shows the pet collection as a scrolling two-column list of 25 slots, where unlocked pets are
 * toggles and the rest show a lock. Picking a pet clears the info window and fills it with the
 * pet's big picture, three stat bars and its description. All of these are looked up by the pet
 * number in the toggle's name. The toggle group cannot be emptied, so once a pet is picked one
 * always stays selected.
 */
using com.ethereal.display.components;
using com.ethereal.util;
public class Pets : IGui
{
    private EthComponentManager gui;
    private EthScroll scroll;
    private EthToggleButtonGroup group;
    /// <summary>
    /// The detail panel has its own window, so each selection can wipe the previous pet's
    /// components without touching the list or the back button.
    /// </summary>
    private EthComponentManager info;
    
    

    public void Start(EthComponentManager gui)
    {
        this.gui = gui;
        
        gui.AddTexture("bg", -92, 0, "img:Screens/Pets/fondo");
        
        group = new EthToggleButtonGroup(false);
        // With unselect off, clicking the chosen pet again keeps it selected instead of clearing
        // the group.
        group.setCanUnselect(false);
                
        info = new EthComponentManager(gui);
        this.gui.AddWindow(info);
        
        scroll = gui.AddScroll("scroll", 47, 43, 180, 380, "img:Screens/Pets/scroll");
        scroll.hideVerticalScrollbar = true;
        // Pet numbers run from 1 to 25. Slots fill left to right, then down, two per row, 94
        // pixels apart (69 plus a 25 gap) in each direction. For i = 3, x is 0 and y is 1, so the
        // backing circle sits at (-5, 90) and the toggle at (-7, 89).
        for (int i = 1; i <= 25; i++)
        {
            int x = ((i - 1) % 2);
            int y = ((i - 1) / 2);
            scroll.gui.AddTexture("lock", (x * 69 + (25 * x)) - 12 + 7, (y * 69 + (25 * y)) - 11 + 7, "img:Screens/Pets/Circulo_Pequeno");

            // Unlocks are a count, not a set. With 7 unlocked, pets 1 to 7 get toggles, and pets 8
            // to 25 get a lock drawn over their circle at (x*94 + 11, y*94 + 10).
            if (GameData.getInstance().getAmountPetsUnlocked() >= i)
            {
                // The toggle name is just the pet number, which clicBtn turns back into a
                // zero-based index for the stat and text arrays.
                EthToggleButton tgpn = scroll.gui.AddToggleButton("" + i, (x * 69 + (25 * x)) - 7, (y * 69 + (25 * y)) - 5, "img:Screens/Pets/Big/" + i + ",audioClic:Audio/fx/button");
                tgpn.setFunction(clicBtn);
                group.addToggleButton(tgpn);
            }
            else
                scroll.gui.AddTexture("lock", (x * 69 + (25 * x)) + 4 + 7, (y * 69 + (25 * y)) + 3 + 7, "img:Screens/Pets/lock");
        }
        
        gui.AddButton("Back", 616, 6, "img:Screens/General/Bot_Atras,audioClic:Audio/fx/button")
            .setFunction(clicBtn);
    }
    
	/// <summary>
	/// One description per pet, in pet order: entry n-1 belongs to pet n. The list must stay in
	/// step with the 25 slots and with the Constants stat arrays that use the same index.
	/// </summary>
	private string[] petTexts = {"Brainless pets are used to train tyros. They are everywhere in the big hands' world. With a little luck at throwing them down from the platform they will give you coins, but beware, it is considered a humiliation to be bitten by them.","Not really clever pet is already capable of carrying newspapers and do basic tasks but still wets the bed, despite being a pet for the home, big hands insist on using it to practice especially with younger children.","Children with their desire to train have found them hanging around the school, they are the favorite of young children because they have a little more strength, apparently by their strong liking for exercise, they are generous and always leave a gift for training.","comes from a family of warrior pets, but its dream has always been to be a professional Tap dancer, however, it has not developed fighting skills or Tap dancing skills neither.","Inveterate music lover ... Enjoys listening to and collecting disco music, so it is very common to find in its burrow a collection of at least 1000 vinyl records of the 70's top hits.","More interested in studying than in the struggling, dreams on attending top universities, has published multiple research articles, among which it stands out the most, the investigation that concluded that 2 out of 4 pets is a half.","is a coveted pet in the big hands' world for being an effective gold digger, although it is a crybaby, which has made it confine itself in it s burrow for long seasons and so its battle training is very short, making it easily weakling and  easily frightened pet.","The richest pets that have ever existed. They tend to be nervous and cowardly because they always think they will be victims of theft, which is why they tend to jump from the platform at the first chance to lose some objects regardless of some objects they lose during their flight.","It is concerned with the welfare of all, fighting for the rights of pets is what he likes to do and spends most of its time on it. In its spare time it enjoys doing some sports but it's not really good at it.","Calm and balanced, as calm as still waters. This pet remains in a constant journey of self-recognition, strongly influenced by his grandfather, a Tibetan monk who is about 1000 years old and to whom it visits every time it can. This is why it constantly has its head shaved.","Its heart is cold, it will not mind throwing you out of the platform, It is offspring of the iceberg the Titanic collide with and it will not easily let you put it down,. It cannot move very fast because it can melt.","It is a naturally grumpy and lazy by instinct, only hibernates for 11 months a year and it is only awaken by its strong addiction to chocolate, which it consumes at an alarming rate; this diet has made \u200B\u200Bit an almost impossible to move in battle pudgy pet.","A  very common pet in the Big hands' world. It's quite strong compared to some but quite weak compared to others, for this and for its ability to freeze the player, it is considered a graduation for all Big hands who aspire to have professional skills.","Since childhood it has dreamed of being a champion in track and field and has been very stubborn with this goal, unfortunately even though its strives, its speed  does not improve. Although ii's destined to continue failing, it will keep on trying to the end and, it should use some dirty tricks on its way ...","It has Jamaican roots and boasts in front of all others to have been Hassain Balt pet, though no one has proven it since its speed is proportional to its lack of coordination. It is often mistaken for a Tasmanian Devil","Despite its age it is a great fighter, so do not trust yourself because of using a cane, it  has been master of the best pets and has a secret explosive charge that can make you lots of harm.","It is nimble in the shooting, has hundreds of trophies on its trophy shelf and, is the undisputed champion of Pin the Tail on the Donkey, but everyone thinks it's lucky because his ophthalmologist says it is as blind as a bat.","Although the ancestors of this new type of pets used to be of the most powerful pets, eventually they lost some abilities due to its large excess of confidence to fight. They still are very strong and fast but their ability to teleport does not balance their lack of stability.","Their favorite hobby is eating and so they are a bit thick, but do not trust, the weight of their bodies makes off balance not to be easy. Their favorite foods are healthier and therefore they have little force.","Mascotoman! Night Walker, lonely and struggling for justice. Its banner and costume is Pufferfish; Its biggest advantage, increasing its size to become stronger ... and its greatest fear, end in a Paella.","Since childhood it became interested in sports and has an enviable fitness, it helps itself with its attires to be more impact resistant, it is very skilled, but its ability is also its biggest weakness.","It could be an undisputed champion on the sand but everyone has managed to find its weakness; it is  hopelessly clueless, so much is that, that you will neverl know the  real name of one of them as long as there is a different answer everytime  you ask.","Due to their fish diet they are pretty strong and hard to knock down, because of his great patience to wait for the fish in the river they have not developed much speed as they often spend hours in the same position, usually jumping at once they see a fish, Watch Out !! They may think that you are one.","They are moody and seem to enjoy getting into fights. They are constantly training to beat their opponents. Be careful! if you make them angry you're in trouble because they are very strong and agile. When too angry, they create a shock wave that throws their opponents easily into de void.","The legend tells that this pet has was dipped in the lake of the eternity of the God of pets. It is said that it only has two weaknesses one of which till now nobody knows ... hitsis other weakness is raspberry filled cupcakes, it eats them everyday."

	
	};
	

    public void clicBtn(string txt)
    {
    	// Any name other than Back is taken as a pet number.
    	if( txt == "Back" ) {
            Util.gotoInteface(null, new MenuArcade(), gui, "TopDown");
    	} else {
    		// Clears the last pet's panel first; without this, each click would stack another set
    		// of bars and labels on top.
    		info.removeAllComponents();
    		
    		info.AddTexture("PetBig", 310, 85, "w:130,h:130,img:Screens/Pets/Big/" + txt);
    		
    		// Pet "12" becomes index 11, which is used for all three Constants arrays and for
    		// petTexts.
    		int pet = com.ethereal.util.EthUtils.Eth.toInt(txt)-1;
    		
			info.AddLabel("Strength", 462f, 116f, "w:30,fontColor:1_1_1,fontSize:8,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.4_0.4_0.4");
    		// Each bar runs from 0 to 100, so the stat values are read on that scale. Each bar
    		// also gets a frame texture placed four pixels left of it and three pixels up.
    		info.AddProgressBar("time",  495, 104, "w:123,h:22,img:Screens/Pets/progressBar,value:0,max:100")
    				.setValue(Constants.STRENGTH_PETS[pet]);
			info.AddTexture("over1", 491, 101, "img:Screens/Pets/Bar_Medida");
			
    		info.AddLabel("Resistance", 482f, 144f, "w:30,fontColor:1_1_1,fontSize:8,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.4_0.4_0.4");
    		info.AddProgressBar("time",  518, 132, "w:123,h:22,img:Screens/Pets/progressBar,value:0,max:100")
    				.setValue(Constants.RESISTANCE_PETS[pet]);
			info.AddTexture("over2", 514, 129, "img:Screens/Pets/Bar_Medida");
			
			info.AddLabel("Speed", 468f, 174f, "w:30,fontColor:1_1_1,fontSize:8,font:Fonts/badankadonk,align:MiddleRight,decorateColor:0.4_0.4_0.4");
    		info.AddProgressBar("time",  501, 162, "w:123,h:22,img:Screens/Pets/progressBar,value:0,max:100")
    				.setValue(Constants.SPEED_PETS[pet]);
			info.AddTexture("over3", 497, 159, "img:Screens/Pets/Bar_Medida");
			
			// The description label wraps within 290 pixels, so long entries flow onto several
			// lines.
			info.AddLabel("DescPet", 359, 252, "w:290,fontColor:1_1_1,fontSize:16,font:Fonts/DKPardesi,align:UpperLeft,wrap:true,decorateColor:0.4_0.4_0.4")
														.setText(petTexts[pet]);
		}
    }
    
	public void BackButtonPressed() {
		clicBtn("Back");
	}

}

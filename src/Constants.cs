/// <summary>
/// Static game tables with no logic. Each pet table holds one entry per pet, pet n at index n-1, so
/// every pet table must grow together when a pet is added. WEIGHT_X_PET has four entries, and
/// PETS_X_STAGE counts from stage 2: stage 2 needs 5 pets found and stage 6 needs 21. The item
/// tables hold five tiers each, with tier one at index 0 costing 0. DESC_TUTORIAL has one dialog
/// per step, six in all. Store pairs IDS_INAPP_PURCHASE with COINS_X_ITEM_BOUGHT by index, so the
/// third pack id gives 300 coins.
/// </summary>
public class Constants {

	public const string PREFIX_OBJECT_NAME = "User";

	//-- Pets: index 0 is pet 1. Strength, speed and resistance on the 5-100 scale of Character
	public static int[] STRENGTH_PETS = {20, 25, 35, 30, 35, 40, 30, 35, 45, 50, 55, 50, 60, 55, 55, 65, 60, 70, 40, 65, 70, 75, 80, 85, 90};
	public static int[] SPEED_PETS = {15, 20, 20, 30, 35, 30, 40, 45, 35, 30, 20, 15, 40, 30, 80, 35, 50, 70, 30, 55, 65, 60, 35, 75, 80};
	public static int[] RESISTANCE_PETS = {10, 15, 15, 20, 25, 30, 15, 25, 35, 50, 55, 75, 45, 45, 35, 55, 50, 35, 85, 60, 70, 60, 80, 70, 90};

	//Probabilities in %
	public static int[] PETS_PROB_SUICIDE = {20, 15, 10, 10, 10, 8, 15, 50, 8, 5, 5, 5, 5, 5, 15, 5, 5, 10, 5, 5, 5, 10, 5, 5, 3};
	public static int[] PETS_PROB_ATTACK = {30, 35, 40, 45, 50, 50, 30, 30, 55, 55, 60, 50, 60, 60, 60, 65, 70, 65, 55, 65, 70, 70, 70, 75, 80};
	//Seconds
	public static float[] PETS_MIN_TIME_ATTACK = {3f, 3f, 2.5f, 2.5f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 2f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1.5f, 1f, 1f, 1f, 1f, 1f};
	public static int[] PETS_PROB_LEAVE_COINS = {100, 60, 100, 50, 50, 50, 90, 100, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50, 50};
	public static int[] PETS_MIN_COINS = {1, 1, 2, 1, 2, 2, 3, 4, 2, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 4, 4, 4, 5, 5};

	//Points each pair of pets 1 to 4 costs in a horde
	public static int[] WEIGHT_X_PET = {10, 20, 35, 50};

	//Pets found to unlock the stages 2 to 6
	public static int[] PETS_X_STAGE = {5, 9, 13, 17, 21};

	//-- Items: item 1 is free and owned from the start
	public static int[] COST_BOOTS = {0, 10, 30, 60, 100};
	public static int[] COST_GLOVES = {0, 15, 35, 70, 120};
	public static int[] COST_HELMETS = {0, 15, 35, 70, 120};

	public static int[] VALUE_SKILL_BOOTS = {30, 40, 50, 60, 75};
	public static int[] VALUE_SKILL_GLOVES = {70, 75, 80, 88, 95};
	public static int[] VALUE_SKILL_HELMETS = {20, 30, 40, 50, 60};

	public static string[] DESC_BOOTS = {"Old boots, good enough to walk", "Running shoes, a bit faster", "Sport boots, faster", "Racing boots, really fast", "Rocket boots, the fastest"};
	public static string[] DESC_GLOVES = {"Wool gloves, a soft punch", "Leather gloves, a bit stronger", "Boxing gloves, stronger", "Iron gloves, really strong", "Golden gloves, the strongest"};
	public static string[] DESC_HELMETS = {"Wool cap, little protection", "Cook hat, a bit tougher", "Helmet, tougher", "Viking helmet, really tough", "Crown, the toughest"};

	//Tutorial dialogs, one a step
	public static string[] DESC_TUTORIAL = {
		"Welcome to Manotas! Throw the pets off the platform and don't fall.",
		"Well done! Now learn to go forward.",
		"Great! Now throw that pet off the platform.",
		"Pets leave coins when they fall. Click on the coin to take it.",
		"Power ups give you special powers. Go get it!",
		"You are ready! Let's play."
	};

	//-- Coin packs
	public static string[] IDS_INAPP_PURCHASE = {"coins_pack1", "coins_pack2", "coins_pack3", "coins_pack4", "coins_pack5", "coins_pack6"};
	public static int[] COINS_X_ITEM_BOUGHT = {50, 120, 300, 700, 1600, 4000};
}

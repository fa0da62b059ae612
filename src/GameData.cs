/*
 * Keeps the player's saved progress in one lazily created shared object: coins, pets unlocked,
 * purchased and equipped gear, selected player and stage, audio levels, tutorial flags and an
 * app-open count. The constructor reads every value from EthPersistent once, with defaults, and
 * each mutator updates the field and writes the same key straight back. Gear is named as a prefix
 * ("boot", "glove" or "helmet") followed by a single digit, and cost, stat and equipped-number
 * lookups slice that digit out to index the Constants arrays. The constructor also registers the
 * in-app purchase products and starts the purchase service.
 */
using UnityEngine;


public class GameData
{
	/// <summary>
	/// Created on the first getInstance call, so the persisted values are read only once per run.
	/// </summary>
	static GameData instance;
	
	int amountPets;
	/// <summary>
	/// Comma-terminated list of owned item names, for example "glove1,helmet1,boot1,"; new
	/// purchases are appended in the same form.
	/// </summary>
	string itemsBought;
	string bootEquipped;
	string helmetEquipped;
	string gloveEquipped;
	int playerSelected;
	int stageSelected;
	float music;
	float effects;
	
	int money;
	bool hasBought = false;
	
	bool hasPlayedTutorial = false;
	bool hasSeenStoreTutorial = false;
	
	int numAppOpened = 0;
	
	GameData ()
	{
		amountPets = EthPersistent.getInstance().getInt("PETS", 0);
		itemsBought = EthPersistent.getInstance().getString("ITEMS", "glove1,helmet1,boot1,");
		money = EthPersistent.getInstance().getInt("MONEY", 0);
		bootEquipped = EthPersistent.getInstance().getString("BOOT", "boot1");
		helmetEquipped = EthPersistent.getInstance().getString("HELMET", "helmet1");
		gloveEquipped = EthPersistent.getInstance().getString("GLOVE", "glove1");
		playerSelected = EthPersistent.getInstance().getInt("PLAYER", 0);
		stageSelected = EthPersistent.getInstance().getInt("STAGE", 0);
		music = EthPersistent.getInstance().getFloat("MUSIC", 50.0f);
		effects = EthPersistent.getInstance().getFloat("EFFECTS", 50.0f);
		
		// Flags are stored as ints, and only the value 1 counts as true.
		hasBought = EthPersistent.getInstance().getInt("HAS_BOUGHT", 0) == 1;
		hasPlayedTutorial = EthPersistent.getInstance().getInt("HAS_PLAYED_TUTORIAL", 0) == 1;
		// The store tutorial also counts as seen when "boot2" is already owned, because buyItem
		// marks it seen on any purchase.
		hasSeenStoreTutorial = EthPersistent.getInstance().getInt("STORE_TUTORIAL", 0) == 1 || isItemBought("boot2");
		
		numAppOpened = EthPersistent.getInstance().getInt("AMOUNT_APP_OPENED", 0);
		
		// Every product is added before start is called on the purchase service.
		com.ethereal.ethInAppPurchase.EthInAppPurchase inApp = com.ethereal.ethInAppPurchase.EthInAppPurchase.getInstance();
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[0], "com.example.manotas.pack1", "org.example.manotas.pack1");
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[1], "com.example.manotas.pack2", "org.example.manotas.pack2");
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[2], "com.example.manotas.pack3", "org.example.manotas.pack3");
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[3], "com.example.manotas.pack4", "org.example.manotas.pack4");
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[4], "com.example.manotas.pack5", "org.example.manotas.pack5");
		inApp.addItem(Constants.IDS_INAPP_PURCHASE[5], "com.example.manotas.pack5", "org.example.manotas.pack6");
		
		inApp.start();
	}
	
	public static GameData getInstance()
	{
		if(instance == null)
		{
			instance = new GameData();
		}
		return instance;
	}
	
	/// <summary>
	/// Increments by at most one per call: with amountPets 2, both numPet 3 and numPet 5 give 3 and
	/// return true, while numPet 2 returns false.
	/// </summary>
	public bool petFallen(int numPet)
	{
		if(numPet > amountPets)
		{
			amountPets++;
			EthPersistent.getInstance().saveInt("PETS", amountPets);
			return true;
		}
		return false;
	}
	
	public bool buyItem(string item)
	{
		int cost = getCostItem(item);
		// Spending down to exactly zero is allowed: money 100 and cost 100 leaves 0. If the player
		// can't afford the item, nothing changes.
		if(money - cost >= 0)
		{
			money -= cost;
			EthPersistent.getInstance().saveInt("MONEY", money);
			itemsBought = itemsBought + item + ",";
			
			EthPersistent.getInstance().saveString("ITEMS", itemsBought);
			
			// Any successful purchase counts as having seen the store tutorial.
			sawStoreTutorial();
			
			return true;
		}
		return false;
	}
	
	public int getAmountPetsUnlocked()
	{
		return amountPets;
	}
	
	public bool isItemBought(string item)
	{
		// Searches with the trailing comma, so "boot1," matches only the entry ending in that
		// digit.
		if(itemsBought.IndexOf(item+",") != -1)
			return true;
		
		return false;
	}
	
	/// <summary>
	/// Reads the single digit after the prefix and uses it as a 1-based index: "glove3" gives
	/// Substring(5,1) "3", which returns COST_GLOVES[2]. Any name not starting with "boot" or
	/// "glove" is parsed as a helmet, at offset 6.
	/// </summary>
	public int getCostItem(string item)
	{
		int num;
		if(item.StartsWith("boot"))
		{
			num = int.Parse(item.Substring(4, 1));
			return Constants.COST_BOOTS[num-1];
		}
		else if(item.StartsWith("glove"))
		{
			num = int.Parse(item.Substring(5, 1));
			return Constants.COST_GLOVES[num-1];
		}
		else
		{
			num = int.Parse(item.Substring(6, 1));
			return Constants.COST_HELMETS[num-1];
		}
	}
	
	public bool isEquippedBoot(string item)
	{
		return item == bootEquipped;
	}
	public bool isEquippedGlove(string item)
	{
		return item == gloveEquipped;
	}
	public bool isEquippedHelmet(string item)
	{
		return item == helmetEquipped;
	}
	
	/// <summary>
	/// Uses the same prefix dispatch as getCostItem, so any unmatched name is stored as the helmet.
	/// </summary>
	public void equipItem(string item)
	{
		if(item.StartsWith("boot"))
		{
			equipBoot(item);
		}
		else if(item.StartsWith("glove"))
		{
			equipGlove(item);
		}
		else
		{
			equipHelmet(item);
		}
	}
	
	private void equipBoot(string item)
	{
		bootEquipped = item;
		EthPersistent.getInstance().saveString("BOOT", bootEquipped);
	}
	
	private void equipGlove(string item)
	{
		gloveEquipped = item;
		EthPersistent.getInstance().saveString("GLOVE", gloveEquipped);
	}
	
	private void equipHelmet(string item)
	{
		helmetEquipped = item;
		EthPersistent.getInstance().saveString("HELMET", helmetEquipped);
	}
	
	public void addMoney(int amount)
	{
		money += amount;
		EthPersistent.getInstance().saveInt("MONEY", money);
	}
	
	public int getMoney()
	{
		return money;
	}
	
	public int getPlayerSelected()
	{
		return playerSelected;
	}
	
	public void setPlayerSelected(int player)
	{
		playerSelected =  player;
		EthPersistent.getInstance().saveInt("PLAYER", playerSelected);
	}
	
	public int getStageSelected()
	{
		return stageSelected;
	}
	
	public void setStageSelected(int stage)
	{
		stageSelected =  stage;
		EthPersistent.getInstance().saveInt("STAGE", stageSelected);
	}
	
	public float getMusic()
	{
		return music;
	}
	
	public void setMusic(float music)
	{
		this.music = music;
		EthPersistent.getInstance().saveFloat("MUSIC", music);
	}
	
	public float getEffects()
	{
		return effects;
	}
	
	public void setEffects(float effects)
	{
		this.effects = effects;
		EthPersistent.getInstance().saveFloat("EFFECTS", effects);
	}
	
	public string getBootEquipped()
	{
		return bootEquipped;
	}
	
	public string getHelmetEquipped()
	{
		return helmetEquipped;
	}
	
	public string getGloveEquipped()
	{
		return gloveEquipped;
	}
	
	/// <summary>
	/// An empty equipped name falls back to 1. Otherwise the digit is read at the same offset that
	/// getCostItem uses for that kind of item.
	/// </summary>
	public int getNumBootEquipped()
	{
		int num = 1;
		if(bootEquipped != string.Empty)
			num = int.Parse(bootEquipped.Substring(4,1));
		
		return num;
	}
	public int getNumHelmetEquipped()
	{
		int num = 1;
		if(helmetEquipped != string.Empty)
			num = int.Parse(helmetEquipped.Substring(6,1));
		
		return num;
	}
	public int getNumGloveEquipped()
	{
		int num = 1;
		if(gloveEquipped != string.Empty)
			num = int.Parse(gloveEquipped.Substring(5,1));
		
		return num;
	}
	
	/// <summary>
	/// The id is matched against IDS_INAPP_PURCHASE, and the coins come from COINS_X_ITEM_BOUGHT at
	/// the same position. Only the first match is credited. An unknown id still sets hasBought, and
	/// it saves money unchanged.
	/// </summary>
	public void inAppPurchaseDone(string id)
	{
		hasBought = true;
		
		for(int i = 0; i < Constants.IDS_INAPP_PURCHASE.Length; i++)
		{
			if(id == Constants.IDS_INAPP_PURCHASE[i])
			{
				money += Constants.COINS_X_ITEM_BOUGHT[i];
				break;
			}
		}
		
		EthPersistent.getInstance().saveInt("MONEY", money);
		EthPersistent.getInstance().saveInt("HAS_BOUGHT", 1);
		
	}
	
	public bool getHasBought()
	{
		return hasBought;
	}
	
	/// <summary>
	/// Speed is 5 with no boot equipped. With "boot2" equipped it is VALUE_SKILL_BOOTS[1]. Strength
	/// and resistance below follow the same pattern with gloves and helmets.
	/// </summary>
	public int getCurrentSpeed()
	{
		string boot = getBootEquipped();
		int currentSpeed = 5;
		
		if(boot != string.Empty)
		{
			int num = int.Parse(boot.Substring(4,1));
			currentSpeed = Constants.VALUE_SKILL_BOOTS[num-1];
		}
		return currentSpeed;
	}
	
	public int getCurrentStrength()
	{
		string glove = getGloveEquipped();
		int currentStrength = 5;
		
		if(glove != string.Empty)
		{
			int num = int.Parse(glove.Substring(5, 1));
			currentStrength = Constants.VALUE_SKILL_GLOVES[num-1];
		}
		return currentStrength;
	}
	
	public int getCurrentResistance()
	{
		string helmet = getHelmetEquipped();
		int currentResistance = 5;
		
		if(helmet != string.Empty)
		{
			int num = int.Parse(helmet.Substring(6,1));
			currentResistance = Constants.VALUE_SKILL_HELMETS[num-1];
		}
		return currentResistance;
	}
	
	public bool didPlayedTutorial()
	{
		return hasPlayedTutorial;
	}
	
	public void playedTutorial()
	{
		hasPlayedTutorial = true;
		EthPersistent.getInstance().saveInt("HAS_PLAYED_TUTORIAL", 1);
	}
	
	public bool didSeeStoreTutorial()
	{
		return hasSeenStoreTutorial;
	}
	
	public void sawStoreTutorial()
	{
		hasSeenStoreTutorial = true;
		EthPersistent.getInstance().saveInt("STORE_TUTORIAL", 1);
	}
	
	public int getNumAppOpened()
	{
		return numAppOpened;
	}
	
	/// <summary>
	/// Only increments and persists the count. Callers decide when one opening has happened.
	/// </summary>
	public void reportAppOpened()
	{
		numAppOpened++;
		EthPersistent.getInstance().saveInt("AMOUNT_APP_OPENED", numAppOpened);
	}
}

using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void mainMenuStartsWithItsButtonsAndTheCharacter() {
		start();
		foreach (string button in new[] { "Multiplayer", "Menu", "Conf", "Help", "Play", "Store", "Share" }) {
			Assert.True(shows(button), button);
		}
		Scene.wait(1);
		User user = find("User1").GetComponent<User>();
		Assert.False(user.getFalling());
	}
}

/*
 * Opens the main menu, optionally marking the player as having played, and checks the zone page.
 * Choosing an unlocked zone stores it and shows its highscore and scenery. A locked zone shows the
 * kills still needed and disables Next. The Zones button's glow clears once it is clicked. A new
 * player's Play leads through the zone map to the keys page.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class ZonesTests
{
	static MenuUI Menu(bool hasPlayed, out Runner runner)
	{
		runner = World.Start("Intro");
		// The preference is set before any menu frame runs; with it, the zone page's button reads
		// Done, and without it, Next, as the two tests show.
		if (hasPlayed) PlayerPrefs.SetInt("PP_Played", 1);
		MenuUI menu = World.MenuReady();
		return menu;
	}

	[Fact]
	public void ChoosingAZoneStoresItAndTheBannerShowsItsHighscoreOrTheKillsRemaining()
	{
		Runner runner;
		MenuUI menu = Menu(true, out runner);
		// A kill record of 120 meets SUBURB's requirement (100), not CITY's (250).
		ProgressData.data.zombiesKilledRecord = 120;
		ProgressData.data.areaHighScore[(int)AreaType.SUBURB] = 4321;
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuZones");
		ZonesMenu zones = menu.zonesMenu;
		Text txtName = zones.banner.txtName, txtRequirements = zones.banner.txtRequirements;
		Assert.Equal("Greene's Farm", txtName.text);
		Assert.Equal("Done", ((Text)zones.btnNext.targetGraphic).text);

		runner.Execute("click MenuUI/Zones/Map/SUBURB");
		Assert.Equal(AreaType.SUBURB, ProgressData.data.selectedArea);
		Assert.Equal("Everett Valley", txtName.text);
		Assert.Equal("Highscore: 4321", txtRequirements.text);
		Assert.True(zones.btnNext.interactable);
		MenuSceneController scenery = Object.FindObjectOfType<MenuSceneController>();
		Assert.True(scenery.zones[(int)AreaType.SUBURB].scene.activeSelf);
		Assert.False(scenery.zones[(int)AreaType.FARM].scene.activeSelf);

		MapPin city = zones.pins[(int)AreaType.CITY];
		Assert.Equal("???", city.txtName.text);
		Assert.Same(city.disabledSprite, city.imgPin.sprite);
		runner.Execute("click MenuUI/Zones/Map/CITY");
		// Clicking a locked pin reveals its name and requirement but leaves the stored zone and
		// its scenery at SUBURB.
		Assert.Equal(AreaType.SUBURB, ProgressData.data.selectedArea);
		Assert.Equal("Wombat City", city.txtName.text);
		// CITY needs 250 kills and the record is 120, so 250 − 120 = 130 remain.
		Assert.Equal("130 zombie kills remaining to unlock this zone.", txtRequirements.text);
		Assert.False(zones.btnNext.interactable);
		Assert.True(scenery.zones[(int)AreaType.SUBURB].scene.activeSelf);

		// Back on the main menu after a zone unlock, Zones glows until it is clicked.
		PlayerPrefs.SetInt(MenuUI.PP_HighlightZones, 1);
		runner.Execute("key Escape");
		Assert.True(menu.mainMenu.gameObject.activeSelf);
		Assert.False(zones.gameObject.activeSelf);
		// The glow is read from the button graphic's canvas renderer colour, compared after
		// converting the 32-bit colour to Color.
		Assert.Equal((Color)new Color32(255, 105, 0, 255), menu.mainMenu.btnZones.targetGraphic.canvasRenderer.GetColor());
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuZones");
		// Clicking Zones resets the highlight preference to 0, so the glow does not return.
		Assert.Equal(0, PlayerPrefs.GetInt(MenuUI.PP_HighlightZones));
		// Reopened, the page selects the stored zone again.
		Assert.Equal("Everett Valley", txtName.text);
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void ANewPlayersPlayLeadsThroughTheZoneMapToTheKeysPage()
	{
		Runner runner;
		MenuUI menu = Menu(false, out runner);
		runner.Execute("click MenuUI/MainMenu/Buttons/btnMainMenuPlay");
		Assert.True(menu.zonesMenu.gameObject.activeSelf);
		Assert.Equal("Next", ((Text)menu.zonesMenu.btnNext.targetGraphic).text);
		runner.Execute("click MenuUI/Zones/imgButtonOverlay/btnZonesNext");
		Assert.False(menu.zonesMenu.gameObject.activeSelf);
		Assert.True(menu.keysMenu.gameObject.activeSelf);
		Assert.Empty(Engine.exceptions);
	}
}

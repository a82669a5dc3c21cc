using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class SettingsTests
{
	[Fact]
	public void MovedVolumesApplyAtOnceAndCloseSavesThemButEscapeDoesNot()
	{
		Runner runner = World.Start("Intro");
		MenuUI menu = World.MenuReady();
		Settings settings = menu.settingsMenu;

		runner.Execute("click MenuUI/MainMenu/btnSettings");
		Assert.False(settings.content.activeSelf);
		// The content comes after twice the banner's drop time, on the first tab, with the live volumes.
		runner.Execute("wait 1.1");
		Assert.True(settings.soundsTab.gameObject.activeInHierarchy);
		Assert.Equal(0.75f, settings.soundsTab.sliderMusic.value);
		// The music preview plays while the slider is dragged and stops when the drag ends.
		AudioSource preview = settings.soundsTab.sliderMusic.GetComponent<AudioSource>();
		Assert.False(preview.isPlaying);
		bool playedDuringDrag = false;
		settings.soundsTab.sliderMusic.onValueChanged.AddListener(v => playedDuringDrag = preview.isPlaying);
		UIInput.Drag(settings.soundsTab.sliderMusic.gameObject, 0.3f);
		Assert.True(playedDuringDrag);
		Assert.False(preview.isPlaying);
		UIInput.Drag(settings.soundsTab.sliderSFX.gameObject, 0.6f);
		Assert.Equal(0.3f, MusicManager.Instance.musicVolume);
		// The playing radio takes it at once, at half.
		Assert.Equal(0.15f, MusicManager.Instance.GetComponent<AudioSource>().volume, 3);
		Assert.Equal(0.6f, AudioListener.volume);

		runner.Execute("click MenuUI/Settings/Tabs/tabMoreGames");
		Assert.False(settings.soundsTab.gameObject.activeInHierarchy);
		runner.Execute("click MenuUI/Settings/Content/MoreGamesTab/btnGetNG");
		Assert.StartsWith("market://details?id=", Assert.Single(Application.openedUrls));

		runner.Execute("click MenuUI/Settings/btnClose");
		Assert.True(menu.mainMenu.gameObject.activeSelf);
		Assert.False(settings.gameObject.activeSelf);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat(Settings.PP_MusicVolume));
		Assert.Equal(0.6f, PlayerPrefs.GetFloat(Settings.PP_SFXVolume));

		runner.Execute("click MenuUI/MainMenu/btnSettings");
		runner.Execute("wait 1.1");
		Assert.Equal(0.3f, settings.soundsTab.sliderMusic.value);
		UIInput.Drag(settings.soundsTab.sliderMusic.gameObject, 0.9f);
		runner.Execute("key Escape");
		Assert.True(menu.mainMenu.gameObject.activeSelf);
		Assert.Equal(0.9f, MusicManager.Instance.musicVolume);
		Assert.Equal(0.3f, PlayerPrefs.GetFloat(Settings.PP_MusicVolume));
		Assert.Empty(Engine.exceptions);
	}

	[Fact]
	public void TheRadioMixRunsInGroupsAndNextSongSkipsToTheNextGroupAndWraps()
	{
		Runner runner = World.Start("Menu");
		Engine.Step();
		MusicManager music = MusicManager.Instance;
		AudioSource source = music.GetComponent<AudioSource>();
		// Three songs: intro, filler, song, three times; the two fillers take turns.
		Assert.Equal(9, music.mix.Count);
		for (int i = 0; i < 9; i += 3)
		{
			Assert.Same(music.intro, music.mix[i]);
			Assert.Contains(music.mix[i + 1], music.filler);
			Assert.Same(music.songs[i / 3], music.mix[i + 2]);
		}
		Assert.NotSame(music.mix[1], music.mix[4]);

		// Distinct short clips show which place in the mix plays.
		List<AudioClip> mix = new List<AudioClip>();
		for (int i = 0; i < 9; i++) mix.Add(Build.Clip("Clip" + i, 2f));
		music.mix = mix;
		for (int i = 0; i < 4; i++) runner.Execute("key N");
		runner.Execute("wait 1");
		Assert.Same(mix[4], source.clip);
		runner.Execute("key M");
		runner.Execute("wait 1");
		Assert.Same(mix[6], source.clip);
		runner.Execute("key M");
		runner.Execute("wait 1");
		Assert.Same(mix[0], source.clip);

		// After the last clip has played the radio starts over from a fresh mix.
		for (int i = 0; i < 8; i++) runner.Execute("key N");
		runner.Execute("wait 1");
		Assert.Same(mix[8], source.clip);
		runner.Execute("wait 2");
		Assert.NotSame(mix, music.mix);
		Assert.Same(music.intro, source.clip);
		// Next song while that first intro plays keeps the intro's own timer: the filler follows it and is not cut short.
		runner.Execute("key M");
		runner.Execute("wait 4.25");
		Assert.Same(music.mix[1], source.clip);
		runner.Execute("wait 1");
		Assert.Same(music.mix[1], source.clip);
		Assert.Empty(Engine.exceptions);
	}
}

// The start boots MainMenu as Unity would load it.
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void MainMenuShowsTheIntroWithIslandMusicAndMenuSnapshot()
    {
        // Every menu was switched on once: the game menu and the intro hid themselves as they woke.
        Assert.Equal(16, Menu().Split(',').Length);
        Assert.Null(MenuObject("MENU_GAMEPLAY").transform.parent);
        Run(0.2f);
        Assert.Equal("MENU_INTRO", Menu());
        Assert.True(SceneManager.GetSceneByName("Island").isLoaded);
        Assert.Same(Manager.musicTracks[0], Manager.musicSource.clip);
        Assert.True(Manager.musicSource.isPlaying);
        AudioMixerSnapshot menu = Field<AudioMixerSnapshot>(Manager, "MenuSnapShot");
        Assert.Same(menu, menu.audioMixer.activeSnapshot);
    }
}

/*
 * Checks first-start setup in a new save folder: the coin grant, the start screen, the game-state
 * database path, Spanish saved as the language, and the copied hint file. Building the scene again
 * in the same folder acts as a later start. It must keep the saved coins and the changed
 * game-state file but rewrite the questions file. A second test checks the category names for
 * their numbers.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartTest
{
    [Fact]
    public void FirstStartGrantsCoinsOnceAndCopiesOnlyTheQuestionsAnew ()
    {
        string save = Game.Start ();
        Assert.Equal (MyGameConstants.COIN_FIRST_TIME, MyPlayerPrefsManager.loadCoin ());
        Assert.NotNull (GameObject.Find ("StartScreen"));
        // The game-state database must sit inside the save folder that Game.Start returned.
        Assert.Equal ("URI=file:" + save + "/libgamestate.dll", MyGameConstants.DB_CONNECTION_STRING_FILE_GAMESTATE);
        Assert.Equal ("Spanish", Localization.language);
        Assert.Contains ("Language\tSpanish", File.ReadAllText (Path.Combine (save, "PlayerPrefs.txt")));
        Assert.True (File.Exists (Path.Combine (save, "libhint.dll")));

        MyPlayerPrefsManager.saveCoin (10);
        File.WriteAllText (Path.Combine (save, "libquest.dll"), "changed");
        File.WriteAllText (Path.Combine (save, "libgamestate.dll"), "changed");
        // A second build in the same folder, with coins and both files changed beforehand.
        Scene.Build (save);
        Assert.Equal (10, MyPlayerPrefsManager.loadCoin ());
        // The questions file is overwritten on this start, unlike the game-state file checked
        // next.
        Assert.Equal ("", File.ReadAllText (Path.Combine (save, "libquest.dll")));
        Assert.Equal ("changed", File.ReadAllText (Path.Combine (save, "libgamestate.dll")));
    }

    [Fact]
    public void CategoryNamesForOneToThreeElseNoCategory ()
    {
        Assert.Equal ("Category1", MyGameConstants.GetCategoryName (1));
        Assert.Equal ("Category2", MyGameConstants.GetCategoryName (2));
        Assert.Equal ("Category3", MyGameConstants.GetCategoryName (3));
        // Number 4 lies outside the three named categories and gets the fallback name.
        Assert.Equal ("No category", MyGameConstants.GetCategoryName (4));
    }
}

/*
 * Loads the hint dialog screen and configures its hint type, title and message. It checks that
 * only the matching icon is enabled and that the texts reach their labels. A click must answer the
 * delegate once and return to the start screen: OK answers true and Cancel answers false.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HintDialogBoxTest
{
    [Fact]
    public void DialogShowsItsHintAndAnswersOneClickAGoBack ()
    {
        Game.Start ();
        MyScreensLoader screens = GameObject.Find ("GameManager").GetComponent<MyScreensLoader> ();
        screens.LoadScreen ("HintDialogBox");
        MyHintDialogBoxManager dialog = GameObject.Find ("HintDialogBox").GetComponent<MyHintDialogBoxManager> ();
        List<bool> answers = new List<bool> ();
        // Recording each answer in a list lets the test check how many calls came as well as their
        // values.
        dialog.dialogBoxDelegate = answers.Add;
        dialog.HintType = MyHintEnum.HINT_SHOW_LETTER;
        dialog.TitleText = "Pista";
        dialog.MessageText = "Mostrar una letra";
        // The icons are compared in the order solve, show letter, remove letter; only the
        // show-letter icon is on.
        Assert.Equal (new[] { false, true, false }, new[] { dialog.SolveHintIcon.enabled, dialog.ShowLetterHintIcon.enabled, dialog.RemoveLetterHintIcon.enabled });
        Assert.Equal ("Pista", GameObject.Find ("HintDialogBox/Title").GetComponent<UILabel> ().text);
        Assert.Equal ("Mostrar una letra", GameObject.Find ("HintDialogBox/Message").GetComponent<UILabel> ().text);

        GameObject okButton = GameObject.Find ("OkButton");
        string log = Game.Log (() => {
            okButton.SendMessage ("OnClick");
            okButton.SendMessage ("OnClick");
        });
        // Two clicks yield one click sound and one answer, so only the first click is handled
        // before the dialog goes back.
        Assert.Equal ("AudioSource. PlayOneShot: Click", log.Trim ());
        Assert.Equal (new[] { true }, answers);
        Assert.NotNull (GameObject.Find ("StartScreen"));
        Assert.Null (GameObject.Find ("HintDialogBox"));

        // The reloaded dialog still reports to the same list, so Cancel appends false after the
        // earlier true.
        screens.LoadScreen ("HintDialogBox");
        GameObject.Find ("CancelButton").SendMessage ("OnClick");
        Assert.Equal (new[] { true, false }, answers);
        Assert.NotNull (GameObject.Find ("StartScreen"));
    }
}

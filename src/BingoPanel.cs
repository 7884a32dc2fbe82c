/*
 * Pauses the board while shown, plays the bingo sound and fills its images and label from the
 * board's BingoNumber. Resume only closes the panel, so the board resumes through OnHide.
 */
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UUI;
using SyreVik.Localization;
using SyreVik.Framework;

public class BingoPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Game/BingoPanel";

    public Image BlockImage;
    public Image NumberImage;
    public Text BingoText;

    public override void OnShow()
    {
        GameManager.GetFramework<BoardManager>().Pause();

        GameManager.GetFramework<AudioPlayer>().PlayAudio("bingo");

        int bingoNumber = GameManager.GetFramework<BoardManager>().BingoNumber;
        // Sprite names are built from the number, e.g. 8 gives "cat_8" for the block and "8" for
        // the digit image, and the text key is BINGO_8.
        BlockImage.SetSprite("BoardSpriteCollection", "cat_" + bingoNumber);
        NumberImage.SetSprite("BoardSpriteCollection", bingoNumber.ToString());
        UICommon.SetLabel(BingoText, WelviraLocalization.Localize(string.Format("BINGO_{0}", bingoNumber)));
    }

    public override void OnHide()
    {
        GameManager.GetFramework<BoardManager>().Resume();
    }

    public void OnResumeClicked()
    {
        ClosePanel();
    }
}

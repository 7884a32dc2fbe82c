/*
 * Tutorial with page dots: on show, and whenever the scroll page changes, the check moves from the
 * current dot to the new index.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using SyreVik.UUI;

public class TutorialPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Title/TutorialPanel";

    public List<TutorialPageDot> PageDots;

    private int _currentPageIndex = 0;

    public override void OnShow()
    {
        SetPageIndex(_currentPageIndex);
    }

    public void OnClosedClicked()
    {
        ClosePanel();
    }

    public void OnScrollPageChanged(int inPageIndex)
    {
        SetPageIndex(inPageIndex);
    }

    private void SetPageIndex(int inPageIndex)
    {
        // The old dot is cleared before the index changes, so an index outside PageDots throws
        // after that dot is already unchecked.
        PageDots[_currentPageIndex].UnCheck();

        _currentPageIndex = inPageIndex;

        PageDots[_currentPageIndex].Check();
    }
}

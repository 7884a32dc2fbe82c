/*
 * Makes its direct-child GroupButtonElements behave as a radio group. Awake registers each child's
 * click callback and index, and any click selects that element and deselects the rest.
 * SelectButton goes through the element's click path, while SetButtonSelected only changes
 * selection state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class GroupButton : MonoBehaviour
{
    private bool _isInitial = false;
    public int SelectIndex { get; set; }

    private List<GroupButtonElement> _buttons = new List<GroupButtonElement>();

    void Awake()
    {
        _buttons.Clear();

        var allButtons = GetComponentsInChildren<GroupButtonElement>(true);
        int index = 0;
        foreach (var btn in allButtons)
        {
            // Only direct children join the group, and nested elements are skipped without using
            // up an index. For example, children A and C with B nested under A get indices 0 and 1
            // for A and C.
            if (btn.transform.parent != this.transform)
            {
                continue;
            }

            btn.OnClickedCallback = OnButtonClicked;

            _buttons.Add(btn);
            btn.Index = index;

            if (SelectIndex == index)
            {
                btn.OnSelect();
            }
            else
            {
                btn.OnDeselect();
            }

            index++;
        }

        _isInitial = true;
    }

    void OnButtonClicked(GroupButtonElement inButton)
    {
        if (_buttons == null)
        {
            return;
        }

        foreach (var btn in _buttons)
        {
            if (btn == inButton)
            {
                btn.OnSelect();
            }
            else
            {
                btn.OnDeselect();
            }
        }
    }

    public void SelectButton(int inIndex)
    {
        if (_buttons == null || inIndex < 0 || inIndex >= _buttons.Count)
        {
            return;
        }

        GroupButtonElement button = _buttons[inIndex];
        if (button != null)
        {
            button.TriggerClieck();
        }
    }

    /// <summary>
    /// Matches on each element's Index rather than its list position. An index with no match leaves
    /// every element deselected.
    /// </summary>
    public void SetButtonSelected(int inIndex)
    {
        foreach (var btn in _buttons)
        {
            if (btn.Index == inIndex)
            {
                btn.OnSelect();
            }
            else
            {
                btn.OnDeselect();
            }
        }
    }
}

/*
 * Holds one toggle in a group, swapping between SelectImage and DeselectImage and forwarding
 * Button clicks to OnClickedCallback, which the owning group sets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class GroupButtonElement : MonoBehaviour
{
    public int Index;

    public Sprite SelectImage;
    public Sprite DeselectImage;

    private Button _button;
    private Image _image;

    private bool _selected = false;
    public bool Selected
    {
        get
        {
            return _selected;
        }
    }

    public Action<GroupButtonElement> OnClickedCallback;

    void Awake()
    {
        _button = this.GetComponent<Button>();
        _image = this.GetComponent<Image>();

        // Reads _selected so that an OnSelect call arriving before this Awake, while _image was
        // still null, still shows the right sprite.
        _image.sprite = _selected ? SelectImage : DeselectImage;

        if (_button != null)
        {
            _button.onClick.AddListener(OnClicked);
        }
    }

    void OnDestroy()
    {
        if (_button != null)
        {
            _button.onClick.RemoveListener(OnClicked);
        }
    }

    public void OnClicked()
    {
        Debug.Log(this.name + " clicked");

        if (OnClickedCallback != null)
        {
            OnClickedCallback(this);
        }
    }

    public void TriggerClieck()
    {
        // Invokes the onClick listeners directly, so it works even while OnSelect has the Button
        // disabled.
        _button.onClick.Invoke();
    }

    public void OnSelect()
    {
        if (_button != null)
        {
            // A selected element can't be clicked again until OnDeselect re-enables its Button.
            _button.enabled = false;
        }

        if (_image != null)
        {
            _image.sprite = SelectImage;
        }

        _selected = true;
    }

    public void OnDeselect()
    {
        if (_image != null)
        {
            _image.sprite = DeselectImage;
        }

        if (_button != null)
        {
            _button.enabled = true;
        }

        _selected = false;
    }
}

/*
 * Turns a UI Image into a horizontal bar by resizing its RectTransform width rather than using the
 * Image fill mode. A fixed locked width always remains, and the fraction scales only the rest.
 */
using UnityEngine;
using UnityEngine.UI;

public class FilledHorizontalImgBar
{
    RectTransform _rectTransform;
    private Image _img;
    private float _validWidth;
    private float _lockWidth;

    public FilledHorizontalImgBar(Image img, float width,float lockWidth = 0)
    {
        _rectTransform = img.rectTransform;
        _img = img;
        _validWidth = width - lockWidth;
        _lockWidth = lockWidth;
    }
    public Image Img { get { return _img; } }
    public RectTransform RectTransform { get { return _rectTransform; } }

    public float FillAmount
    {
        get
        {
            return (_rectTransform.sizeDelta.x - _lockWidth) / _validWidth;
        }
    }

    public void SetFillAmount(float per)
    {
        if (per > 1)
        {
            per = 1;
        }
        if (per < 0)
        {
            per = 0;
        }
        // Example: width 200 and lockWidth 20 give 180 of scalable width, so per 0.5 sets 20 + 180
        // * 0.5 = 110, and FillAmount reads back (110 - 20) / 180 = 0.5.
        _rectTransform.sizeDelta = new Vector2(_lockWidth + _validWidth * per, _rectTransform.sizeDelta.y);
    }
}

/*
 * Describes one popup button: whether it shows, its label, and an optional action run on click.
 */
using System;

public class DynamicButtonInfo
{
    public bool show;
    public string text;
    public Action onClick;

    public DynamicButtonInfo(bool _show, string _text = "", Action _onClick = null)
    {
        show = _show;
        text = _text;
        onClick = _onClick;
    }
}

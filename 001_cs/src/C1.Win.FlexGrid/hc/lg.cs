/*
 * Pairs a title with an Action callback. Both can be replaced after construction, and nothing here
 * invokes the callback.
 */
using System;

internal class NamedAction
{
    private string _title;
    private Action _callback;

    public NamedAction(string title, Action callback)
    {
        Title = title;
        Callback = callback;
    }

    public string Title
    {
        get { return _title; }
        set { _title = value; }
    }

    public Action Callback
    {
        get { return _callback; }
        set { _callback = value; }
    }
}

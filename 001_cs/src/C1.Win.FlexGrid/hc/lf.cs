/// <summary>
/// Plain mutable holder for a name, an enabled flag that defaults to false and a note that defaults
/// to an empty string. The constructor sets all three through the property setters.
/// </summary>
internal class LicenseRequest
{
    private string _name;
    private bool _isEnabled;
    private string _note;

    public LicenseRequest(string name, bool isEnabled = false, string note = "")
    {
        Name = name;
        IsEnabled = isEnabled;
        Note = note;
    }

    public string Name
    {
        get { return _name; }
        set { _name = value; }
    }

    public bool IsEnabled
    {
        get { return _isEnabled; }
        set { _isEnabled = value; }
    }

    public string Note
    {
        get { return _note; }
        set { _note = value; }
    }
}

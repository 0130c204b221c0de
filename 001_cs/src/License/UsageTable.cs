using System;

internal partial class UsageTable
{
    public string p_a
    {
        get { return Text; }
    }

    public void Refresh()
    {
        EnsureDefaultStamp();
    }

    public void Record(Guid productId)
    {
        EnsureStamp(productId);
    }

    public DateTimeOffset? GetFirstSeen(Guid productId)
    {
        return GetStamp(productId);
    }
}

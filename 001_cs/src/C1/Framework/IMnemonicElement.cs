namespace C1.Framework
{
    public interface IMnemonicElement
    {
        string Text { get; }

        bool HandleMnemonic();
    }
}

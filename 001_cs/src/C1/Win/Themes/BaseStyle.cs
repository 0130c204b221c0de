namespace C1.Win.Themes
{
    public class BaseStyle
    {
        public string Name { get; set; }
    }
}

namespace C1.Framework
{
    public static class C1IconTemplate
    {
        public const string ColumnPickerSearchIcon = "M6.5 1C9.5 1 12 3.5 12 6.5C12 7.7 11.6 8.8 11 9.6L15 13.6L13.6 15L9.6 11C8.8 11.6 7.7 12 6.5 12C3.5 12 1 9.5 1 6.5C1 3.5 3.5 1 6.5 1ZM6.5 2.6C4.3 2.6 2.6 4.3 2.6 6.5C2.6 8.7 4.3 10.4 6.5 10.4C8.7 10.4 10.4 8.7 10.4 6.5C10.4 4.3 8.7 2.6 6.5 2.6Z";

        public const string ColumnPickerClearIcon = "M3.4 2L8 6.6L12.6 2L14 3.4L9.4 8L14 12.6L12.6 14L8 9.4L3.4 14L2 12.6L6.6 8L2 3.4Z";

        public const string TrashBinIcon = "M4 0H8V1H12V3H0V1H4ZM1 4H11L10 12H2ZM3.5 5.5V10.5H4.5V5.5ZM5.5 5.5V10.5H6.5V5.5ZM7.5 5.5V10.5H8.5V5.5Z";

        public const string AddConditionIcon = "M5 1H7V5H11V7H7V11H5V7H1V5H5Z";

        public const string AddConditionIconMnemonic = "M5 1H7V5H11V7H7V11H5V7H1V5H5ZM0 11.5H12V12H0Z";
    }
}

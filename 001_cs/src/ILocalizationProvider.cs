/*
 * Contract that reports the active Language and resolves a key to text, given a default value and
 * a control or component.
 */
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;

internal interface ILocalizationProvider
{
    Language GetLanguage();
    string Localize(string key, string defaultValue, Control control, Component component);
}

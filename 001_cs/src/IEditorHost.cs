/*
 * Contract wrapping an editor control, exposing its enabled, visible and dropped-down state and
 * initializing it from styles.
 */
using System.Windows.Forms;

internal interface IEditorHost
{
    Control Control { get; set; }
    bool Enabled { get; set; }
    bool DroppedDown { get; }
    bool Visible { get; set; }
    
    void Initialize(StyleSheet styleSheet, StyleManager styleManager);
}
